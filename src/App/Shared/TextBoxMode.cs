namespace App.Shared
{
    /// <summary>Input mode of a ValueTextBox</summary>
    public enum TextBoxMode
    {
        Default,
        Standard,
        Decimal,
        Filter
    }

    /// <summary>Sort mode of an EntryListView</summary>
    public enum ListSortMode
    {
        None,
        ByName
    }

    /// <summary>Icon shown by a MessageDialog</summary>
    public enum MessageIcon
    {
        None,
        Question
    }
}
