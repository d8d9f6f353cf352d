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
