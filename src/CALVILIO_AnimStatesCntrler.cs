using UnityEngine;

/* Animation state of the hero model: its Animator and the run/game-over flags the screens share */
public static class CALVILIO_AnimStatesCntrler
{
    static Animator pHeroAnimator;

    /* The Animator on the hero's model (CALVILIO_Hero.player) unless one was set */
    public static Animator HeroAnimator
    {
        get
        {
            if (pHeroAnimator == null && CALVILIO_GameView.pHero != null && CALVILIO_GameView.pHero.player != null)
                pHeroAnimator = CALVILIO_GameView.pHero.player.GetComponent<Animator>();
            return pHeroAnimator;
        }
        set { pHeroAnimator = value; }
    }

    public static int nHeroAnimState;           // 1 = running.
    public static int nGameOverAnimFinshd;      // 1 = the game-over sequence has finished.
}
