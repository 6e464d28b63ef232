namespace App.Dialogs
{
    public enum ChannelKind { ElevatorLinearFeedLeft, ElevatorLinearFeedRight }

    public enum CategoryKind { SpoolLeft, SpoolCenter, SpoolRight }

    public enum EncodingKind { Standard, Extended }

    public enum QualityKind { Low, Medium, High }

    /// <summary>Display names of the configuration choices: the value's own name.</summary>
    public static class ChannelFormatter
    {
        public static string ToDisplayName(ChannelKind kind) => kind.ToString();
    }

    public static class CategoryConverter
    {
        public static string ToDisplayName(CategoryKind kind) => kind.ToString();
    }

    public static class EncodingFormatter
    {
        public static string ToDisplayName(EncodingKind kind) => kind.ToString();
    }

    public static class QualityFormatter
    {
        public static string ToDisplayName(QualityKind kind) => kind.ToString();
    }
}
