/*
 * Lays out the first few items of its owning ItemsControl as an overlapping diagonal stack, and
 * realizes containers only for those items. MeasureOverride realizes items up to
 * MaxVisibleChildren, has the base class discard any other containers, gives the children
 * descending Z order and measures each one at a shared slot size. ArrangeOverride uses the same
 * offset and size helpers, so both passes agree on the geometry. StackOffset is a percentage of
 * the panel's size, spread over MaxVisibleChildren - 1 steps, and HorizontalContentAlignment
 * shifts the whole stack sideways.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace EvdaZa
{
    public class VirtualizingImageHeapPanel : VirtualizingPanelBase
    {
        public VirtualizingImageHeapPanel()
        {
            // Five slots with a 30% offset give a panel 200 units wide a shift of 15 units per
            // step (see CalculateChildOffset).
            MaxVisibleChildren = 5;
            StackOffset = new Size(30, 30);
            HorizontalContentAlignment = HorizontalAlignment.Center;
        }

        public int MaxVisibleChildren { get; set; }
        public Size StackOffset { get; set; }
        public HorizontalAlignment HorizontalContentAlignment { get; set; }

        protected override Size MeasureOverride(Size availableSize)
        {
            // An unconstrained dimension would make the percentage offsets and the returned size
            // infinite, so both dimensions fall back to a fixed 200 by 200.
            if (double.IsInfinity(availableSize.Width) || 
                double.IsInfinity(availableSize.Height))
            {
                availableSize.Width = 200;
                availableSize.Height = 200;
            }

            int itemCount = ItemsControl.GetItemsOwner(this).Items.Count;
            // Only the leading items are realized: 3 items with MaxVisibleChildren 5 give the
            // range 0..2, and no items give 0..-1, so nothing is generated and CleanUpItems
            // removes every unfocused child.
            int lastVisibleItemIndex = Math.Min(itemCount - 1, MaxVisibleChildren - 1);

            GenerateVisuals(0, lastVisibleItemIndex);
            // Cleanup runs after generation, so it keeps the containers just realized and removes
            // those outside the range, including ones left from earlier passes.
            CleanUpItems(0, lastVisibleItemIndex);

            if (this.Children.Count > 0)
            {
                // calculate the size of our children
                var childSize = CalculateChildSize(availableSize);

                // set the z order
                var i = this.Children.Count;
                foreach (UIElement child in this.Children)
                {
                    // Children are in item order, so item 0 gets the highest Z index and sits on
                    // top; 3 children get 3, 2 and 1.
                    child.SetValue(Panel.ZIndexProperty, i);
                    i--;
                }

                // force measure of children
                foreach (UIElement child in Children)
                {
                    child.Measure(childSize);
                }
            }

            // The panel claims the whole available size, or the 200 by 200 substitute, rather than
            // the children's desired sizes.
            return availableSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            if (this.Children.Count == 0)
                return new Size(0, 0);

            // calculate the offset amount and ChildSize
            var offSize = CalculateChildOffset(finalSize);
            var childSize = CalculateChildSize(finalSize);

            // apply the HorizontalContentAlignment here
            var xOffset = CalculateHorizontalOffset(offSize.Width, childSize.Width);

            // Arrange our children
            for (var i = 0; i < this.Children.Count; i++)
            {
                var pos = new Point();

                // position it according to the ContentAlighnment
                pos.X += (i * offSize.Width) + xOffset;

                // position it according to the index
                pos.Y += ((CalculationChildCount() - 1 - i) * offSize.Height);
                // With 5 slots and a 15-unit vertical step, child 0 lands at Y 60 and child 4 at Y
                // 0, so each later item sits up and to the right, behind the one before it.
                this.Children[i].Arrange(new Rect(pos, childSize));
            }

            return finalSize;
        }

        /// <summary>
        /// Returns the X shift applied to every child. Center first adds half the width of the
        /// empty slots: 3 children at a 15-unit step give (5-3)*15/2 = 15. For every alignment
        /// except Right, it then takes the smallest of each child's unused slot width plus its step
        /// offset, and subtracts all of it for Left or half of it for Center and Stretch. Right
        /// gets no shift.
        /// </summary>
        private double CalculateHorizontalOffset(double offsetWidth, double itemWidth)
        {
            // adjustment in case we have less than 5 visible children
            double adjustment = 0;
            if (HorizontalContentAlignment == HorizontalAlignment.Center)
                if (Children.Count < MaxVisibleChildren)
                    adjustment = (MaxVisibleChildren - Children.Count) * offsetWidth / 2;

            if (HorizontalContentAlignment != HorizontalAlignment.Right)
            {
                // have to compensate for the current offset in case we don't show 5 children
                double minwidth = itemWidth;
                var i = 0;
                foreach (UIElement child in Children)
                {
                    // With a slot width of 140, every child desiring 100 and a 15-unit step, the
                    // values are 40, 55, 70 and so on, so minwidth is 40 and Center subtracts 20.
                    double nmw = itemWidth - child.DesiredSize.Width + offsetWidth * i;
                    if (minwidth > nmw)
                        minwidth = nmw;
                    i++;
                }

                if (HorizontalContentAlignment != HorizontalAlignment.Left)
                    adjustment -= minwidth / 2;
                else
                    adjustment -= minwidth;
            }

            return adjustment;
        }

        private void GenerateVisuals(int firstItemIndex, int lastItemIndex)
        {
            bool newlyRealized;

            var itemsOwner = ItemsControl.GetItemsOwner(this);
            var itemCount = itemsOwner.Items.Count;

            // If first index is inside Item range then generate visuals
            if (firstItemIndex < itemCount)
            {
                var children = this.InternalChildren;
                var generator = this.ItemContainerGenerator;

                // Get index where to start creating visuals
                var startPos = generator.GeneratorPositionFromIndex(firstItemIndex);
                // A zero Offset means the position names an already realized container, whose
                // child index is Index; otherwise the container goes after the realized one at
                // Index, so position (-1, 1) with nothing realized gives child index 0.
                var childIndex = (startPos.Offset == 0) ? startPos.Index : startPos.Index + 1;

                // Start genereting visuals that represent Items[firstItemIndex+itemIndex]
                using (generator.StartAt(startPos, GeneratorDirection.Forward, true))
                {
                    for (var itemIndex = firstItemIndex; itemIndex <= lastItemIndex; ++itemIndex, ++childIndex)
                    {
                        // Generate new visual
                        var child = generator.GenerateNext(out newlyRealized) as FrameworkElement;
                        // A null result, or one that is not a FrameworkElement, ends generation
                        // for this pass.
                        if (child == null)
                            return;

                        // Set item container and adds visual to children 
                        // if (only) item hasn't had his visual created before
                        if (newlyRealized)
                        {
                            InsertNewContainer(childIndex, child);
                        }
                    }
                }
            }
        }

        private int CalculationChildCount()
        {
            // With Stretch and fewer children than slots, sizes are computed for the actual count
            // while the step still uses MaxVisibleChildren, so 3 children in 200 units get 200 -
            // 2*15 = 170 each; every other case sizes for a full stack.
            if (HorizontalContentAlignment == HorizontalAlignment.Stretch && Children.Count < MaxVisibleChildren)
                return Children.Count;
            return MaxVisibleChildren;
        }

        /// <summary>
        /// The slot size is the panel size minus the space the steps take: 200 units with a 15-unit
        /// step and 5 slots give 200 - 4*15 = 140.
        /// </summary>
        private Size CalculateChildSize(Size size)
        {
            var childCount = CalculationChildCount();
            Size offSize = CalculateChildOffset(size);

            var childSize = new Size
            {
                Height = size.Height - ((childCount - 1) * offSize.Height),
                Width = size.Width - ((childCount - 1) * offSize.Width)
            };

            return childSize;
        }

        private Size CalculateChildOffset(Size size)
        {
            var childCount = MaxVisibleChildren;

            // Reads StackOffset as a percentage of the panel size divided over MaxVisibleChildren
            // - 1 steps, giving 200 * 30 / 100 / 4 = 15. One slot or fewer yields a zero offset
            // instead of dividing by zero.
            return childCount <= 1 ? new Size() : new Size
            {
                Width = (size.Width / 100 * StackOffset.Width) / (childCount - 1),
                Height = (size.Height / 100 * StackOffset.Height) / (childCount - 1)
            };
        }
    }
}
