/* Animation state of the AI runner */
public class CALVILIO_AIAnimController
{
    public int nHeroAnimState;                  // 1 = running.
}
