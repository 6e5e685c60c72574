// Stand-in for Autodesk's Autodesk.Internal.InfoCenter.ResultItem: an InfoCenter balloon item; holds what the add-in sets.
namespace Autodesk.Internal.InfoCenter
{
    public class ResultItem
    {
        public string Category { get; set; }
        public string Title { get; set; }
        public string TooltipText { get; set; }
        public bool IsNew { get; set; }
        public bool IsFavorite { get; set; }
        public event EventHandler<ResultClickEventArgs> ResultClicked;

        public void Click() => ResultClicked?.Invoke(this, new ResultClickEventArgs());
    }
}
