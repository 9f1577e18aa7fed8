/* The AI runner of a mission */
public static class CALVILIO_AIPlayer
{
    public static CALVILIO_AIAnimController pAIPlayerAnimController = new CALVILIO_AIAnimController();
}
