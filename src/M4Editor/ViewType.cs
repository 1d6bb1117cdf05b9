namespace M4Editor
{
    /// <summary>
    /// 展示状态
    /// </summary>
    public enum ViewType
    {
        /// <summary>
        /// Implicit values 0 to 2; reordering changes each member's number.
        /// </summary>
        OnTarget,
        OnLostTarget,
        On360
    }
}
