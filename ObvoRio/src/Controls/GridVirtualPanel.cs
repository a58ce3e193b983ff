/*
 * Fills a Grid with one templated element per item, placed over the rows and columns declared in
 * markup. The fill runs once, at initialization, and no property-changed callbacks are registered.
 * Later changes to ItemsSource or ItemTemplate therefore do not rebuild the children.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace ObvoRio.Controls
{
    /// <summary>
    /// A grid panel that supports an ItemSource and an ItemTemplate property.
    /// Create the grid columns and rows in xaml.
    /// </summary>
    public class GridVirtualPanel : Grid
    {
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(GridVirtualPanel));
        public static readonly DependencyProperty ItemTemplateProperty = DependencyProperty.Register("ItemTemplate", typeof(DataTemplate), typeof(GridVirtualPanel));

        /// <summary>
        /// Gets or sets the items source.
        /// </summary>
        /// <value>
        /// The items source.
        /// </value>
        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }
        protected override void OnInitialized(System.EventArgs e)
        {
            base.OnInitialized(e);

            this.FillItems();
        }
        private void FillItems()
        {
            // Both properties must be set by initialization time; otherwise the grid keeps the
            // children the markup gave it. When both are set, those children are removed.
            if (this.ItemTemplate != null && this.ItemsSource != null)
            {
                this.Children.Clear();

                IEnumerator enumerator = this.ItemsSource.GetEnumerator();
                // Cells are filled row by row. With 2 rows, 3 columns and 4 items, the items land
                // in (0,0), (0,1), (0,2) and (1,0), two cells stay empty, and items past the sixth
                // are never read.
                for (int row = 0; row < this.RowDefinitions.Count; row++)
                {
                    for (int col = 0; col < this.ColumnDefinitions.Count; col++)
                    {
                        if (!enumerator.MoveNext())
                        {
                            return;
                        }

                        // A template whose root is not a FrameworkElement still consumes the item,
                        // which leaves that cell empty.
                        FrameworkElement fe = this.ItemTemplate.LoadContent() as FrameworkElement;
                        if (fe != null)
                        {
                            fe.DataContext = enumerator.Current;
                            Grid.SetRow(fe, row);
                            Grid.SetColumn(fe, col);
                            this.Children.Add(fe);

                        }
                    }
                }
            }
        }
    }
}
