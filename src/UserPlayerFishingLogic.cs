//The local player's fishing logic, the one the controllers follow
public class UserPlayerFishingLogic : PlayerFishingLogic
{
    protected override void RodStateChanged() {
        if (FishingScene.rodStateChanged != null)
            FishingScene.rodStateChanged(MyRodState);
    }
}
