/*
 * Computes a measured size for a wrapped Xamarin.Forms view, either from an aspect ratio or from
 * percentages of the layout constraints. AspectImage measures itself with its base Image logic and
 * passes that result to AspectView.OnMeasure. OnMeasure returns that base result unchanged
 * whenever the configured values cannot produce a size.
 */
using NordaLix.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace NordaLix.UI
{
    public class AspectView
    {
        public const double ASPECT_16BY9 = 16.0 / 9.0;
        public const double ASPECT_6BY4 = 6.0 / 4.0;
        public const double ASPECT_4BY6 = 4.0 / 6.0;
        public const double ASPECT_SQUARE = 1;
        /// <summary>
        /// Zero means no aspect ratio, and OnMeasure then sizes both axes from percentages alone.
        /// </summary>
        protected double aspectratio;
        protected double perecentagewidth;
        protected double perecentageheight;
        public View View { get; set; }

        public AspectView(View view)
        {
            View = view;
        }

        public double AspectRatio { get => aspectratio; set => aspectratio = value; }
        public double PercentageWidth { get => perecentagewidth; set => perecentagewidth = value; }
        public double PercentageHeight { get => perecentageheight; set => perecentageheight = value; }


        /// <summary>
        /// The cases are tried in order: percentages only, then an aspect ratio with a percentage
        /// width, then an aspect ratio with a percentage height. For example, AspectRatio 16/9,
        /// PercentageWidth 100 and a width constraint of 320 give a size of 320 by 180.
        /// </summary>
        public SizeRequest OnMeasure(double widthConstraint, double heightConstraint, SizeRequest size)
        {
            /***************
                * Rules:
                * No aspect set, no percentage width : return the orifinal sizerequest
                */
            double width = widthConstraint;
            double height = heightConstraint;

            //set height or width
            if (AspectRatio == 0 )
            {
                //no aspect set
                if (PercentageWidth == 0 || PercentageHeight == 0) { return size; }
                // A width constraint of zero or less uses the base request's width instead. For
                // example, 50 percent of a 400 width constraint gives 200.
                width = widthConstraint > 0 ? PercentageWidth * widthConstraint / 100.0 : size.Request.Width;
                height = heightConstraint > 0 ? PercentageHeight * heightConstraint/100.0 : size.Request.Height ;
            }
            else if (PercentageWidth != 0 && widthConstraint != 0)
            {
                width = PercentageWidth * widthConstraint / 100.0;
                height = width / AspectRatio;
            }
            else if (PercentageHeight != 0 && heightConstraint != 0)
            {
                height = PercentageHeight * heightConstraint / 100.0;
                width = height * AspectRatio;
            }
            else { return size; }
            // The minimums are applied only after MathUtils.HasValue accepts both sizes. A minimum
            // can raise the computed size but never lower it.
            if ( MathUtils.HasValue(width) && MathUtils.HasValue(height))
            {
                width = width < View.MinimumWidthRequest ? View.MinimumWidthRequest : width;
                height = height < View.MinimumHeightRequest ? View.MinimumHeightRequest : height;
                return new SizeRequest(new Size(width, height));
            }
            else return size;
        }

    }

    public class AspectImage : Image
    {
        public AspectView AspectView;
        public AspectImage()
        {
            AspectView = new AspectView(this);
        }

        protected override SizeRequest OnMeasure(double widthConstraint, double heightConstraint)
        {
            // The base measurement is computed first so that it can be returned as the fallback.
            return AspectView.OnMeasure(widthConstraint, heightConstraint, base.OnMeasure(widthConstraint, heightConstraint));
        }

    }
}
