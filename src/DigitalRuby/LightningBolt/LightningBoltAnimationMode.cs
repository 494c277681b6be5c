namespace DigitalRuby.LightningBolt
{
    /// <summary>
    /// Selects how the bolt's line shape changes over time. None keeps one fixed shape.
    /// </summary>
    public enum LightningBoltAnimationMode
    {
        /// <summary>
        /// No animation
        /// </summary>
        None,

        /// <summary>
        /// Each frame is a different random lightning bolt
        /// </summary>
        Random,

        /// <summary>
        /// Animation is a random loop, the loop is randomized at start and when it finishes
        /// </summary>
        Loop,

        /// <summary>
        /// Ping-pongs the animation over and over, with a new random loop each time
        /// </summary>
        PingPong
    }
}
