/*
 * Picks the collection view's item template from a dictionary and sets its item spacing through
 * bindable properties. A change to either the key or the dictionary reruns SelectTemplate, so the
 * two can be bound in any order. The template is set once both are present and the key is found.
 */
using System.Collections;
using Xamarin.Forms;

namespace BelroVan.Views.Components
{
    /// <summary>
    /// A collection view whose item template is the one DataTemplateDict holds under the key
    /// DataTemplateKeySelector names; CellSpacing is the space between items.
    /// </summary>
    public class SlidingHeaderCollectionView : CollectionView
    {
        public static readonly BindableProperty DataTemplateKeySelectorProperty =
            BindableProperty.Create(nameof(DataTemplateKeySelector), typeof(object), typeof(SlidingHeaderCollectionView), null,
                propertyChanged: (bindable, oldValue, newValue) => ((SlidingHeaderCollectionView)bindable).SelectTemplate());

        public static readonly BindableProperty DataTemplateDictProperty =
            BindableProperty.Create(nameof(DataTemplateDict), typeof(IDictionary), typeof(SlidingHeaderCollectionView), null,
                propertyChanged: (bindable, oldValue, newValue) => ((SlidingHeaderCollectionView)bindable).SelectTemplate());

        /// <summary>
        /// Each new value replaces ItemsLayout with a fresh vertical list layout, so a grid or
        /// horizontal layout set elsewhere is lost. Left at the 0.0 default, the callback never
        /// runs and the view keeps its own layout.
        /// </summary>
        public static readonly BindableProperty CellSpacingProperty =
            BindableProperty.Create(nameof(CellSpacing), typeof(double), typeof(SlidingHeaderCollectionView), 0.0,
                propertyChanged: (bindable, oldValue, newValue) =>
                    ((SlidingHeaderCollectionView)bindable).ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Vertical) { ItemSpacing = (double)newValue });

        public object DataTemplateKeySelector
        {
            get => GetValue(DataTemplateKeySelectorProperty);
            set => SetValue(DataTemplateKeySelectorProperty, value);
        }

        public IDictionary DataTemplateDict
        {
            get => (IDictionary)GetValue(DataTemplateDictProperty);
            set => SetValue(DataTemplateDictProperty, value);
        }

        public double CellSpacing
        {
            get => (double)GetValue(CellSpacingProperty);
            set => SetValue(CellSpacingProperty, value);
        }

        void SelectTemplate()
        {
            // A missing dictionary, a missing key, or a key that is not in the dictionary keeps
            // the current ItemTemplate. A value under the key that is not a DataTemplate makes the
            // cast throw.
            if (DataTemplateDict != null && DataTemplateKeySelector != null && DataTemplateDict.Contains(DataTemplateKeySelector))
                ItemTemplate = (DataTemplate)DataTemplateDict[DataTemplateKeySelector];
        }
    }
}
