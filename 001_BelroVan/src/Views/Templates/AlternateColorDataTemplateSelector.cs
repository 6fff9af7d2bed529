/*
 * Assigns alternating even and odd row templates to list items so that neighbouring rows can be
 * styled differently. Each selector reads the items source of the hosting view, finds the item's
 * zero-based position with IndexOf, and picks EvenTemplate when that position is even. This
 * requires the container to be a CollectionView, or a ListView for the menu selector, whose
 * ItemsSource is an ObservableCollection of the exact element type named in the cast.
 * FieldWorkOrderListDataTemplateSelector also returns a section header template before doing any
 * index lookup.
 */
using BelroVan.Models;
using BelroVan.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.Views.Templates
{
    /// <summary>
    /// EvenTemplate and UnevenTemplate are expected to be set, typically from XAML, before the view
    /// asks for a template; otherwise null is returned.
    /// </summary>
    public class AlternateColorDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate EvenTemplate { get; set; }
        public DataTemplate UnevenTemplate { get; set; }
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // If the container or its ItemsSource does not match these casts, the `as` yields null
            // and the next line throws instead of falling back.
            var itemsSource = (container as CollectionView).ItemsSource as System.Collections.ObjectModel.ObservableCollection<CRCell>;
            // Index 0 (the first row) gives even, and index 3 gives 3 % 2 = 1, so uneven. An item
            // that is not in the collection gives -1, and -1 % 2 is -1 in C#, so it also gets
            // UnevenTemplate. IndexOf scans the list, so the cost grows with the list length.
            return itemsSource.IndexOf(item as CRCell) % 2 == 0 ? EvenTemplate : UnevenTemplate;

        }
    }

    /// <summary>
    /// Same parity rule as above, but for SelectFarmsToSyncItem2 rows. It is internal, so it is
    /// only visible inside this assembly.
    /// </summary>
    internal class AlternateColorFarmSelectorRow : DataTemplateSelector
    {
        public DataTemplate EvenTemplate { get; set; }
        public DataTemplate UnevenTemplate { get; set; }
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var itemsSource = (container as CollectionView).ItemsSource as System.Collections.ObjectModel.ObservableCollection<SelectFarmsToSyncItem2>;
            return itemsSource.IndexOf(item as SelectFarmsToSyncItem2) % 2 == 0 ? EvenTemplate : UnevenTemplate;

        }
    }

    public class AlternateColorFieldRowDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate EvenTemplate { get; set; }
        public DataTemplate UnevenTemplate { get; set; }
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var itemsSource = (container as CollectionView).ItemsSource as System.Collections.ObjectModel.ObservableCollection<FieldDB>;
            return itemsSource.IndexOf(item as FieldDB) % 2 == 0 ? EvenTemplate : UnevenTemplate;

        }
    }

    public class AlternateColorMultiFarmSelectorRow : DataTemplateSelector
    {
        public DataTemplate EvenTemplate { get; set; }
        public DataTemplate UnevenTemplate { get; set; }
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // The global:: qualifier resolves the element type from the root namespace, outside
            // BelroVan.
            var itemsSource = (container as CollectionView).ItemsSource as System.Collections.ObjectModel.ObservableCollection<global::JalmeDor.View_Models.FarmSelectorObject>;
            return itemsSource.IndexOf(item as global::JalmeDor.View_Models.FarmSelectorObject) % 2 == 0 ? EvenTemplate : UnevenTemplate;

        }
    }
    public class AlternateColorPickerRow : DataTemplateSelector
    {
        public DataTemplate EvenTemplate { get; set; }
        public DataTemplate UnevenTemplate { get; set; }
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var itemsSource = (container as CollectionView).ItemsSource as System.Collections.ObjectModel.ObservableCollection<PickerCellData>;
            return itemsSource.IndexOf(item as PickerCellData) % 2 == 0 ? EvenTemplate : UnevenTemplate;

        }
    }
    public class AlternateMenuRowColorDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate EvenTemplate { get; set; }
        public DataTemplate UnevenTemplate { get; set; }
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Unlike the others, this selector expects a ListView host.
            var itemsSource = (container as ListView).ItemsSource as System.Collections.ObjectModel.ObservableCollection<BelroVan.Views.Menu.MenuItemObject>;
            return itemsSource.IndexOf(item as BelroVan.Views.Menu.MenuItemObject) % 2 == 0 ? EvenTemplate : UnevenTemplate;

        }
    }
    public class FieldWorkOrderListDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate SectionHeaderTemplate { get; set; }
        public DataTemplate FieldWorkOrderDataEvenRowTemplate { get; set; }
        public DataTemplate FieldWorkOrderDataOddRowTemplate { get; set; }
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Header items short-circuit here, so they are never looked up by index and never
            // receive a row colour.
            if (item is CRCell_SectionHeader)
            {
                return SectionHeaderTemplate;
            }
            var itemsSource = (container as CollectionView).ItemsSource as System.Collections.ObjectModel.ObservableCollection<CRCell>;
            return itemsSource.IndexOf(item as CRCell) % 2 == 0 ? FieldWorkOrderDataEvenRowTemplate : FieldWorkOrderDataOddRowTemplate;

        }
    }

}
