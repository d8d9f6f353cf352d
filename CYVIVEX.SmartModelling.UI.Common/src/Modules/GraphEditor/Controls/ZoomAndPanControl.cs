using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace CYVIVEX.SmartModelling.UI.Common.Modules.GraphEditor.Controls
{
    /// <summary>
    /// Shows its content scaled by ContentScale and shifted by the content offsets (in content units);
    /// zooming about a point keeps that content point under the same place of the viewport.
    /// </summary>
    public class ZoomAndPanControl : ContentControl
    {
        public static readonly DependencyProperty ContentScaleProperty = DependencyProperty.Register(
            "ContentScale", typeof(double), typeof(ZoomAndPanControl), new FrameworkPropertyMetadata(1.0, OnTransformChanged, CoerceContentScale));

        public static readonly DependencyProperty ContentOffsetXProperty = DependencyProperty.Register(
            "ContentOffsetX", typeof(double), typeof(ZoomAndPanControl), new FrameworkPropertyMetadata(0.0, OnTransformChanged));

        public static readonly DependencyProperty ContentOffsetYProperty = DependencyProperty.Register(
            "ContentOffsetY", typeof(double), typeof(ZoomAndPanControl), new FrameworkPropertyMetadata(0.0, OnTransformChanged));

        public static readonly DependencyProperty MinContentScaleProperty = DependencyProperty.Register(
            "MinContentScale", typeof(double), typeof(ZoomAndPanControl), new FrameworkPropertyMetadata(0.1));

        public static readonly DependencyProperty MaxContentScaleProperty = DependencyProperty.Register(
            "MaxContentScale", typeof(double), typeof(ZoomAndPanControl), new FrameworkPropertyMetadata(10.0));

        private readonly ScaleTransform _scale = new ScaleTransform(1, 1);
        private readonly TranslateTransform _translate = new TranslateTransform();

        public ZoomAndPanControl()
        {
            ClipToBounds = true;
        }

        public double ContentScale
        {
            get { return (double)GetValue(ContentScaleProperty); }
            set { SetValue(ContentScaleProperty, value); }
        }

        public double ContentOffsetX
        {
            get { return (double)GetValue(ContentOffsetXProperty); }
            set { SetValue(ContentOffsetXProperty, value); }
        }

        public double ContentOffsetY
        {
            get { return (double)GetValue(ContentOffsetYProperty); }
            set { SetValue(ContentOffsetYProperty, value); }
        }

        public double MinContentScale
        {
            get { return (double)GetValue(MinContentScaleProperty); }
            set { SetValue(MinContentScaleProperty, value); }
        }

        public double MaxContentScale
        {
            get { return (double)GetValue(MaxContentScaleProperty); }
            set { SetValue(MaxContentScaleProperty, value); }
        }

        protected override void OnContentChanged(object oldContent, object newContent)
        {
            base.OnContentChanged(oldContent, newContent);
            UIElement element = newContent as UIElement;
            if (element != null)
            {
                var group = new TransformGroup();
                group.Children.Add(_translate);
                group.Children.Add(_scale);
                element.RenderTransform = group;
            }
        }

        /// <summary>
        /// Sets a new scale and moves the offsets so that the content point under contentZoomFocus stays
        /// where it is in the viewport.
        /// </summary>
        public void ZoomAboutPoint(double newContentScale, Point contentZoomFocus)
        {
            double oldScale = ContentScale;
            ContentScale = newContentScale;
            double scale = ContentScale;

            double screenX = (contentZoomFocus.X - ContentOffsetX) * oldScale;
            double screenY = (contentZoomFocus.Y - ContentOffsetY) * oldScale;
            ContentOffsetX = contentZoomFocus.X - screenX / scale;
            ContentOffsetY = contentZoomFocus.Y - screenY / scale;
        }

        /// <summary>
        /// Scales the whole content into the viewport and shows it from its top left corner.
        /// </summary>
        public void ScaleToFit()
        {
            FrameworkElement content = Content as FrameworkElement;
            if (content == null || content.ActualWidth <= 0 || content.ActualHeight <= 0)
                return;
            ContentOffsetX = 0;
            ContentOffsetY = 0;
            ContentScale = Math.Min(ActualWidth / content.ActualWidth, ActualHeight / content.ActualHeight);
        }

        /// <summary>
        /// ScaleToFit, moved there over a short animation.
        /// </summary>
        public void AnimatedScaleToFit()
        {
            FrameworkElement content = Content as FrameworkElement;
            if (content == null || content.ActualWidth <= 0 || content.ActualHeight <= 0)
                return;
            AnimateTo(Math.Min(ActualWidth / content.ActualWidth, ActualHeight / content.ActualHeight), 0, 0);
        }

        /// <summary>
        /// Moves the view (keeping the scale) so that the content point is in the viewport's centre.
        /// </summary>
        public void AnimatedSnapTo(Point contentPoint)
        {
            double scale = ContentScale;
            AnimateTo(scale, contentPoint.X - ActualWidth / scale / 2, contentPoint.Y - ActualHeight / scale / 2);
        }

        /// <summary>
        /// Scales and moves the view so that the content rectangle fills the viewport.
        /// </summary>
        public void AnimatedZoomTo(Rect contentRect)
        {
            if (contentRect.Width <= 0 || contentRect.Height <= 0)
                return;
            double scale = Math.Max(MinContentScale, Math.Min(MaxContentScale, Math.Min(ActualWidth / contentRect.Width, ActualHeight / contentRect.Height)));
            AnimateTo(scale, contentRect.X, contentRect.Y);
        }

        private void AnimateTo(double scale, double offsetX, double offsetY)
        {
            Animate(ContentScaleProperty, scale);
            Animate(ContentOffsetXProperty, offsetX);
            Animate(ContentOffsetYProperty, offsetY);
        }

        /// <summary>
        /// The animation stops holding the property when it ends and the end value is set then, so
        /// later direct changes of the property take effect.
        /// </summary>
        private void Animate(DependencyProperty property, double toValue)
        {
            var animation = new System.Windows.Media.Animation.DoubleAnimation((double)GetValue(property), toValue, new Duration(TimeSpan.FromMilliseconds(500)))
            {
                FillBehavior = System.Windows.Media.Animation.FillBehavior.Stop
            };
            animation.Completed += (s, e) => SetValue(property, toValue);
            BeginAnimation(property, animation);
        }

        private static object CoerceContentScale(DependencyObject d, object value)
        {
            var control = (ZoomAndPanControl)d;
            return Math.Max(control.MinContentScale, Math.Min(control.MaxContentScale, (double)value));
        }

        private static void OnTransformChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (ZoomAndPanControl)d;
            control._scale.ScaleX = control.ContentScale;
            control._scale.ScaleY = control.ContentScale;
            control._translate.X = -control.ContentOffsetX;
            control._translate.Y = -control.ContentOffsetY;
        }
    }
}
