/*
 * Builds the row views for the work order page's list cells, with one LoadDataTemplate per
 * template class creating one row. Blend rows show a bound label plus Edit and Delete links. Crop
 * rows show a bold label, and a tap anywhere on the row fires a command. Product and fertilizer
 * rows come from templates the page itself creates. Taps run commands found on the BindingContext
 * of the page or of the element named "_fieldWorkOrder", and pass the row's Tag as the command
 * parameter, so each row's bound item must supply Tag.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace BelroVan.ViewModels.FieldOperations
{
    public partial class FieldWorkOrder : ContentPage
    {
        private sealed partial class BlendCellTemplate
        {
            /// <summary>
            /// Objects that FindReferencedObject searches, in array order, for a name scope holding
            /// "_fieldWorkOrder"; when this is null, every lookup returns null.
            /// </summary>
            internal object[] parentValues;
            /// <summary>
            /// Page the template belongs to; this class never reads it.
            /// </summary>
            internal FieldWorkOrder root;

            internal object LoadDataTemplate()
            {
                StackLayout stackLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal
                };

                // Binds the lowercase "label" property of the row's bound item.
                Label label = new Label();
                label.SetBinding(Label.TextProperty, "label");
                stackLayout.Children.Add(label);

                // EndAndExpand takes up the remaining width, so the Edit and Delete links sit at
                // the row's right end.
                StackLayout stackLayout2 = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.EndAndExpand
                };

                Label label2 = new Label
                {
                    Text = "Edit"
                };
                // Set as a dynamic resource, so the link colour follows any later change to
                // "LinkTextColor" in the resources.
                label2.SetDynamicResource(Label.TextColorProperty, "LinkTextColor");
                TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
                // The command path is resolved on the named element's BindingContext rather than
                // on the row's item, so one command serves every row and the Tag parameter tells
                // it which blend was tapped.
                tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.EditBlendButtonPressed", source: FindReferencedObject("_fieldWorkOrder")));
                tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, "Tag");
                label2.GestureRecognizers.Add(tapGestureRecognizer);
                stackLayout2.Children.Add(label2);

                Label label4 = new Label
                {
                    Text = "Delete"
                };
                label4.SetDynamicResource(Label.TextColorProperty, "LinkTextColor");
                // Mirrors the Edit link: same source lookup and same Tag parameter, but a
                // different command.
                TapGestureRecognizer tapGestureRecognizer2 = new TapGestureRecognizer();
                tapGestureRecognizer2.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.DeleteBlendButtonPressed", source: FindReferencedObject("_fieldWorkOrder")));
                tapGestureRecognizer2.SetBinding(TapGestureRecognizer.CommandParameterProperty, "Tag");
                label4.GestureRecognizers.Add(tapGestureRecognizer2);
                stackLayout2.Children.Add(label4);

                stackLayout.Children.Add(stackLayout2);
                return stackLayout;
            }

            /// <summary>
            /// Returns the first match that any parent's name scope gives for name, skipping
            /// parents that are not BindableObject or that have no scope, and returns null when
            /// nothing matches. Example: for parentValues [cell, page], where only page has a scope
            /// containing "_fieldWorkOrder", the element from page's scope is returned.
            /// </summary>
            private object FindReferencedObject(string name)
            {
                if (parentValues == null)
                {
                    return null;
                }

                foreach (object parent in parentValues)
                {
                    BindableObject bindable = parent as BindableObject;
                    if (bindable == null)
                    {
                        continue;
                    }

                    INameScope scope = NameScope.GetNameScope(bindable);
                    if (scope == null)
                    {
                        continue;
                    }

                    object found = scope.FindByName(name);
                    if (found != null)
                    {
                        return found;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// A seed job's variety and rate (the "TappableCell" of FieldWorkOrder.xaml); a tap edits
        /// the seed rate held in the row's Tag.
        /// </summary>
        private sealed class CropCellTemplate
        {
            internal object[] parentValues;
            internal FieldWorkOrder root;

            internal object LoadDataTemplate()
            {
                var row = new StackLayout { Orientation = StackOrientation.Horizontal };
                var tap = new TapGestureRecognizer();
                // Binds against root directly instead of looking up a name, so root must be set
                // before LoadDataTemplate runs.
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.EditFieldWorkOrderSeedRateButtonPressed", source: root));
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "Tag");
                row.GestureRecognizers.Add(tap);
                var label = new Label { FontAttributes = FontAttributes.Bold };
                label.SetBinding(Label.TextProperty, "label");
                row.Children.Add(label);
                // The label returned by CreateArrowLabel follows the text label in the row.
                row.Children.Add(CreateArrowLabel());
                return row;
            }
        }

        /// <summary>
        /// The crop and variety of any other job (the "EditCell" of FieldWorkOrder.xaml).
        /// </summary>
        private sealed class OtherCropCellTemplate
        {
            internal object[] parentValues;
            internal FieldWorkOrder root;

            internal object LoadDataTemplate()
            {
                var label = new Label { FontAttributes = FontAttributes.Bold };
                // Binds "Label" with a capital L, a different path from the lowercase "label" used
                // by the other rows.
                label.SetBinding(Label.TextProperty, "Label");
                return new StackLayout { Orientation = StackOrientation.Horizontal, Children = { label } };
            }
        }

        private sealed class ProductCellTemplate
        {
            internal object[] parentValues;
            internal FieldWorkOrder root;

            /// <summary>
            /// Creates a new view on each call from the page's product template, so root must be
            /// set first.
            /// </summary>
            internal object LoadDataTemplate() => root.CreateProductItemTemplate().CreateContent();
        }

        private sealed class FertilizerCellTemplate
        {
            internal object[] parentValues;
            internal FieldWorkOrder root;

            /// <summary>
            /// Works the same way as the product row, but uses the page's fertilizer template.
            /// </summary>
            internal object LoadDataTemplate() => root.CreateFertilizerItemTemplate().CreateContent();
        }
    }
}
