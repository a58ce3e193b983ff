/*
 * A variant of the insertion marker that frames the whole adorned element instead of marking one
 * edge. It reuses the base constructor, pen, rectangle and half-triangle helpers and replaces only
 * OnRender. IsInFirstHalf is stored but plays no part in this drawing. Its static Create hides the
 * base one, so callers must call it through this type to get this look.
 */
namespace EvdaZa
{
	using System;
	using System.Windows;
	using System.Windows.Documents;
	using System.Windows.Media;

	/// <summary>
	/// Represents a Content for the Drag And drop operation.
	/// </summary>
	public class InsertionAdornerContent : InsertionAdorner
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="InsertionAdornerContent"/> class.
		/// Constructor of the class.
		/// </summary>
		/// <param name="isSeparatorHorizontal">Value <see cref="bool"/> that indicates if the adorner separator is horizontal.</param>
		/// <param name="isInFirstHalf">Value <see cref="bool"/> that indicates if the position of the new item will be on the start of the item or the end.</param>
		/// <param name="adornedElement">Value <see cref="UIElement"/> that indicates the element under hovering.</param>
		/// <param name="adornerLayer">Value <see cref="AdornerLayer"/> that indicates the layer where we will render the value.</param>
		protected InsertionAdornerContent(
			bool isSeparatorHorizontal,
			bool isInFirstHalf,
			UIElement adornedElement,
			AdornerLayer adornerLayer)
			: base(isSeparatorHorizontal, isInFirstHalf, adornedElement, adornerLayer)
		{
		}

		#endregion

		#region Static methods

		/// <summary>
		/// Creates a new instance of the <see cref="InsertionAdornerContent"/>.
		/// This is a factory to be used from the outside.
		/// </summary>
		/// <param name="isSeparatorHorizontal">Value <see cref="bool"/> that indicates if the adorner separator is horizontal.</param>
		/// <param name="isInFirstHalf">Value <see cref="bool"/> that indicates if the position of the new item will be on the start of the item or the end.</param>
		/// <param name="adornedElement">Value <see cref="UIElement"/> that indicates the element under hovering.</param>
		/// <param name="adornerLayer">Value <see cref="AdornerLayer"/> that indicates the layer where we will render the value.</param>
		/// <returns>A new instance of the class.</returns>
		public new static InsertionAdorner Create(
			bool isSeparatorHorizontal,
			bool isInFirstHalf,
			UIElement adornedElement,
			AdornerLayer adornerLayer)
		{
			// The return type stays InsertionAdorner, so both factories can be used wherever the
			// base type is expected.
			return new InsertionAdornerContent(isSeparatorHorizontal, isInFirstHalf, adornedElement, adornerLayer);
		}

		#endregion

		/// <summary>
		/// Renders the content.
		/// It will draw the separators triangles.
		/// </summary>
		/// <param name="drawingContext">Value<see cref="DrawingContext"/> that indicates the drawing surface.</param>
		protected override void OnRender(DrawingContext drawingContext)
		{
			// Same guard as the base OnRender, which this override replaces entirely rather than
			// calling.
			if (drawingContext == null)
			{
				throw new ArgumentNullException("drawingContext");
			}

			// Uses the render size at (0,0) without margins, so the frame lies exactly on the
			// element's bounds; the background brush is a mid gray at alpha 100 of 255.
			var rect = this.CalculateRect();

			// We check what separatos we have to draw...
			if (this.IsSeparatorHorizontal)
			{
				// We draw a little bit transparent background
				drawingContext.DrawRectangle(new SolidColorBrush(Color.FromArgb(100, 100, 100, 100)), null, rect);

				// We draw the rectangle with an horizontal separator.
				drawingContext.DrawLine(GrayPen, rect.TopLeft, rect.TopRight);
				// The top and bottom edges are drawn with the shared gray pen.
				drawingContext.DrawLine(GrayPen, rect.BottomLeft, rect.BottomRight);

				// Now we draw the horizontal half triangle.
				DrawHalfTriangle(drawingContext, rect.TopLeft, 0);
				// Each rotation keeps both legs of the half triangle along the frame inside its
				// corner: 0 at top-left, 90 at top-right, -90 at bottom-left and -180 at
				// bottom-right.
				DrawHalfTriangle(drawingContext, rect.TopRight, 90);
				DrawHalfTriangle(drawingContext, rect.BottomLeft, -90);
				DrawHalfTriangle(drawingContext, rect.BottomRight, -180);
			}
			else
			{
				// We draw the rectangle with a vertical separator.
				drawingContext.DrawLine(GrayPen, rect.TopLeft, rect.BottomLeft);
				// Vertical orientation draws only the left and right edges, with no background and
				// no corner marks.
				drawingContext.DrawLine(GrayPen, rect.TopRight, rect.BottomRight);
			}
		}
	}
}
