namespace UIWidgets
{
    /// <summary>
    /// Connector position.
    /// </summary>
    public enum ConnectorPosition
    {
        /// <summary>
        /// Left.
        /// </summary>
        Left = 1,

        /// <summary>
        /// Right.
        /// </summary>
        Right = 2,

        /// <summary>
        /// Top.
        /// </summary>
        Top = 3,

        /// <summary>
        /// Bottom.
        /// </summary>
        Bottom = 4,

        /// <summary>
        /// Center.
        /// </summary>
        Center = 5,
    }
}
