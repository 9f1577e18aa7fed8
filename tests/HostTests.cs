using Xunit;

public class HostTests
{
    [Fact]
    public void BuildShowsHomeScreenCanvas()
    {
        GameHost.Build();
        Assert.Contains("HomeScreenCanvas", GameHost.Run("show"));
    }
}
