/*
 * Builds, in code, one row of a list of blends: a horizontal layout with the blend's name on the
 * left and two tappable link labels on the right. The row's texts bind to the item's label,
 * button1Text and button2Text properties. Each link's command comes from the BindingContext of an
 * element named "_fieldOperation", which FindFieldOperation looks up through parentValues. The
 * item's Tag is passed as the command parameter. PageTemplate only holds parentValues and a
 * FieldOperation reference.
 */
namespace BelroVan.ViewModels.FieldOperations {
    using Xamarin.Forms;
    
    
    public partial class FieldOperation : global::Xamarin.Forms.ContentPage {

        private sealed partial class BlendItemTemplate {

            /// <summary>
            /// Elements that FindFieldOperation searches in array order. If it is null or empty,
            /// the lookup returns null.
            /// </summary>
            internal object[] parentValues;

            internal object LoadDataTemplate() {
                // Label column
                global::Xamarin.Forms.StackLayout labelLayout = new global::Xamarin.Forms.StackLayout();
                global::Xamarin.Forms.Label nameLabel = new global::Xamarin.Forms.Label();

                // Edit / delete links
                global::Xamarin.Forms.StackLayout buttonLayout = new global::Xamarin.Forms.StackLayout();
                global::Xamarin.Forms.Label editLabel = new global::Xamarin.Forms.Label();
                global::Xamarin.Forms.TapGestureRecognizer editTap = new global::Xamarin.Forms.TapGestureRecognizer();
                global::Xamarin.Forms.Label deleteLabel = new global::Xamarin.Forms.Label();
                global::Xamarin.Forms.TapGestureRecognizer deleteTap = new global::Xamarin.Forms.TapGestureRecognizer();

                // Row
                global::Xamarin.Forms.StackLayout rowLayout = new global::Xamarin.Forms.StackLayout();
                // Each generated row gets a fresh name scope, so names registered inside one row
                // do not clash with those in other rows.
                global::Xamarin.Forms.Internals.NameScope.SetNameScope(rowLayout, new global::Xamarin.Forms.Internals.NameScope());
                rowLayout.Orientation = global::Xamarin.Forms.StackOrientation.Horizontal;

                nameLabel.SetBinding(global::Xamarin.Forms.Label.TextProperty, "label");
                labelLayout.Children.Add(nameLabel);
                rowLayout.Children.Add(labelLayout);

                // EndAndExpand lets the link column take the remaining width and sit at the row's
                // right end, after the name column.
                buttonLayout.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.EndAndExpand;

                editLabel.SetBinding(global::Xamarin.Forms.Label.TextProperty, "button1Text");
                editLabel.SetDynamicResource(global::Xamarin.Forms.Label.TextColorProperty, "LinkTextColor");
                // The explicit source makes the path resolve against the found element's
                // BindingContext, not against the row's item. The command therefore comes from the
                // page's context.
                editTap.SetBinding(global::Xamarin.Forms.TapGestureRecognizer.CommandProperty, new global::Xamarin.Forms.Binding("BindingContext.EditBlendButtonPressed", source: FindFieldOperation()));
                // The parameter binding has no source, so it reads Tag from the row's own item.
                // This tells the shared command which blend was tapped.
                editTap.SetBinding(global::Xamarin.Forms.TapGestureRecognizer.CommandParameterProperty, "Tag");
                editLabel.GestureRecognizers.Add(editTap);
                buttonLayout.Children.Add(editLabel);

                deleteLabel.SetBinding(global::Xamarin.Forms.Label.TextProperty, "button2Text");
                deleteLabel.SetDynamicResource(global::Xamarin.Forms.Label.TextColorProperty, "LinkTextColor");
                // This uses the same lookup and Tag parameter as the edit link, but binds to the
                // delete command.
                deleteTap.SetBinding(global::Xamarin.Forms.TapGestureRecognizer.CommandProperty, new global::Xamarin.Forms.Binding("BindingContext.DeleteBlendButtonPressed", source: FindFieldOperation()));
                deleteTap.SetBinding(global::Xamarin.Forms.TapGestureRecognizer.CommandParameterProperty, "Tag");
                deleteLabel.GestureRecognizers.Add(deleteTap);
                buttonLayout.Children.Add(deleteLabel);

                rowLayout.Children.Add(buttonLayout);

                return rowLayout;
            }

            /// <summary>
            /// Returns the first non-null FindByName("_fieldOperation") result found across
            /// parentValues, in order. Entries that are not Elements are skipped. It returns null
            /// for a null array or when nothing matches.
            /// </summary>
            private object FindFieldOperation() {
                if (parentValues == null) {
                    return null;
                }
                foreach (object value in parentValues) {
                    global::Xamarin.Forms.Element element = value as global::Xamarin.Forms.Element;
                    if (element == null) {
                        continue;
                    }
                    object found = element.FindByName("_fieldOperation");
                    if (found != null) {
                        return found;
                    }
                }
                return null;
            }
        }
        
        private sealed partial class PageTemplate {

            internal object[] parentValues;

            internal FieldOperation root;

            public PageTemplate() {
            }
        }
    }
}
