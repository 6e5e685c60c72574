// Stand-in for Revit's Autodesk.Revit.UI.RibbonPanel: keeps the items added to it, in order.
namespace Autodesk.Revit.UI
{
    /// <summary>
    /// Keeps added items in one list, in the order they were added. AddItem accepts a repeated item
    /// name, where Revit throws an ArgumentException.
    /// </summary>
    public class RibbonPanel
    {
        public RibbonPanel(string name)
        {
            Name = name;
        }

        public string Name { get; }
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;
        /// <summary>Added items; a separator is a null entry, a stacked group one list.</summary>
        public List<object> Items { get; } = new List<object>();

        public RibbonItem AddItem(RibbonItemData itemData)
        {
            var item = itemData.CreateItem();
            Items.Add(item);
            return item;
        }

        public IList<RibbonItem> AddStackedItems(RibbonItemData item1, RibbonItemData item2) => AddStacked(item1, item2);

        public IList<RibbonItem> AddStackedItems(RibbonItemData item1, RibbonItemData item2, RibbonItemData item3) => AddStacked(item1, item2, item3);

        public void AddSeparator() => Items.Add(null);

        public IList<RibbonItem> GetItems() => Items.OfType<RibbonItem>().Concat(Items.OfType<IList<RibbonItem>>().SelectMany(s => s)).ToList();

        private IList<RibbonItem> AddStacked(params RibbonItemData[] data)
        {
            var items = data.Select(d => d.CreateItem()).ToList();
            Items.Add(items);
            return items;
        }
    }
}
