namespace Core
{
    /// <summary>
    /// Kind of a frame or packet; neither sets it, so it keeps its default.
    /// </summary>
    public enum FrameKind
    {
    }
}
