/*
 * Draws a click ripple on the button. Each left press adds a Ripple adorner at the pointer
 * position, which animates a gray circle growing from that point while fading out. The circle is
 * clipped to the button's bounds, and the adorner removes itself from the layer when the radius
 * animation completes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace OCR_Application
{
    /// <summary>
    /// 押した位置から波紋が広がって消えるボタン
    /// </summary>
    public class RippleButton : Button
    {
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            var layer = AdornerLayer.GetAdornerLayer(this);
            layer.Add(new Ripple(this, e.GetPosition(this), layer));
            base.OnMouseLeftButtonDown(e);
        }

        private class Ripple : Adorner
        {
            private readonly System.Windows.Point center;
            private readonly AnimationClock radius;
            private readonly SolidColorBrush brush = new SolidColorBrush(Colors.Gray);

            public Ripple(UIElement button, System.Windows.Point center, AdornerLayer layer) : base(button)
            {
                this.center = center;
                // Keeps the ripple from catching clicks meant for the button beneath it.
                IsHitTestVisible = false;
                var size = button.RenderSize;
                var duration = TimeSpan.FromMilliseconds(500);
                // The final radius is the button's diagonal, so even a click in a corner covers
                // the whole button; for example, a 30×40 button ends at radius 50.
                radius = new DoubleAnimation(0, Math.Sqrt(size.Width * size.Width + size.Height * size.Height), duration).CreateClock();
                radius.Completed += (sender, e) => layer.Remove(this);
                brush.BeginAnimation(Brush.OpacityProperty, new DoubleAnimation(0.6, 0, duration));
            }

            protected override void OnRender(DrawingContext drawingContext)
            {
                drawingContext.PushClip(new RectangleGeometry(new Rect(AdornedElement.RenderSize)));
                drawingContext.DrawEllipse(brush, null, center, null, 0, radius, 0, radius);
                drawingContext.Pop();
            }
        }
    }
}
