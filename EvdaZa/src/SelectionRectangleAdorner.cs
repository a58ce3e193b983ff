/*
 * Draws a templated rectangle in an element's adorner layer, sized and offset by Bounds. The
 * constructor adds the adorner to the layer. Setting Bounds asks the layer to measure and place it
 * again, and Detach removes it from the layer.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace EvdaZa {
	public class SelectionRectangleAdorner : Adorner {
		private ContentPresenter contentPresenter;
		private Rect bounds;
		private AdornerLayer adornerLayer;
		public SelectionRectangleAdorner(DataTemplate selectionTemplate, FrameworkElement adornedElement, AdornerLayer adornerLayer) : base(adornedElement) {
			contentPresenter = new ContentPresenter();
			if(selectionTemplate != null) {
				contentPresenter.ContentTemplate = selectionTemplate;
			}
            this.adornerLayer = adornerLayer;
            if(this.adornerLayer != null) {
                this.adornerLayer.Add(this);
            }
		}

		public Rect Bounds {
			get {
				return bounds;
			}
			set {
				bounds = value;
                if(adornerLayer != null) {
                    adornerLayer.Update(AdornedElement);
                }
			}
		}

		/// <summary>
		/// The desired size comes only from Bounds, not from the adorned element, and the presenter
		/// is then stretched to whatever size layout grants.
		/// </summary>
		protected override Size MeasureOverride(Size constraint) {
			contentPresenter.Measure(constraint);
			return bounds.Size;
		}

		protected override Size ArrangeOverride(Size finalSize) {
			contentPresenter.Arrange(new Rect(finalSize));
			return finalSize;
		}

		protected override Visual GetVisualChild(int index) {
			return contentPresenter;
		}

		protected override int VisualChildrenCount {
			get {
				return 1;
			}
		}

		/// <summary>
		/// Adds a shift of Bounds.Left and Bounds.Top to the base placement, so Bounds at (10, 20)
		/// draws the rectangle 10 right of and 20 below that spot.
		/// </summary>
		public override GeneralTransform GetDesiredTransform(GeneralTransform transform) {
			return new GeneralTransformGroup() {
				Children = {
					base.GetDesiredTransform(transform),
					new TranslateTransform(bounds.Left, bounds.Top)
				}
			};
		}

        public void Detach() {
			if(adornerLayer != null) {
				adornerLayer.Remove(this);
			}
		}
	}
}
