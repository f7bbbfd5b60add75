/*
 * The error that image providers raise when an answer lacks what they need.
 */
namespace AdaptiveImages.Core
{
    /// <summary> Adaptive images error </summary>
    public class AdaptiveImagesException : Exception
    {
        /// <summary> Creates the error with its message </summary>
        public AdaptiveImagesException(string message) : base(message)
        {
        }
    }
}
