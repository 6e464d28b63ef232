namespace Core
{
    /// <summary>
    /// State of a connection as text.
    /// </summary>
    public class Status
    {
        private readonly string text;

        public Status(string text)
        {
            this.text = text;
        }

        public override string ToString() => text;
    }
}
