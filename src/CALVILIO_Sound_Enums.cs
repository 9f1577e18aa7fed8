/* Sound ids: indices into the hero's audio clips */
public static class CALVILIO_Sound_Enums
{
    public const int ID_TapButton_1 = 6;
    public const int ID_LevelComplete_M = 14;
    public const int ID_Coin_Count_UI_Animation = 16;
}
