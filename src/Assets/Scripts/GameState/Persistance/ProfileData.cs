namespace Assets.Scripts.GameState.Persistance
{
    public class ProfileData
    {
        /// <summary>
        /// Set by the purchase that disables ads; nothing in the game sells it, so it stays false.
        /// </summary>
        public bool AdsDisabled { get; set; }
    }
}
