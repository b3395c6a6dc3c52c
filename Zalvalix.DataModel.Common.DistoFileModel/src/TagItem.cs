namespace Zalvalix.DataModel.Common.DistoFileModel
{
    /// <summary>
    /// A tag as the tag dialog shows it: the text, the kind of item it belongs to, whether it is
    /// ticked, and whether only some of the edited items carry it (IsDifferent).
    /// </summary>
    public class TagItem
    {
        public string Tag { get; set; }

        public TagItemContext Context { get; set; }

        public bool IsSelected { get; set; }

        public bool IsDifferent { get; set; }
    }
}
