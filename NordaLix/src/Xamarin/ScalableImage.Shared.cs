/*
 * Declares ScalableImage, a class with only an empty constructor.
 */
namespace NordaLix.Xamarin {
    public class ScalableImage {
        public ScalableImage() { }
    }
}
