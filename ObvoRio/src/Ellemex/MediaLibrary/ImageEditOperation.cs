/*
 * Serves as the base for image edit operations, which subclasses express by building an
 * INMImageOperation for a given image manager in CreateOperation. Shared image, operation and
 * effect factories are created once in the static constructor and exposed to subclasses. Apply
 * adds the built operation to the image's operation list. Preview and PreviewDirect render the
 * operation at a size derived from a frame size, and all three release their COM reference to the
 * operation afterwards. Equality and hashing depend only on the runtime type, so two instances of
 * one subclass compare equal whatever their state.
 */
namespace Ellemex.MediaLibrary
{
    using System;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Windows;
    using System.Windows.Media;

    using Ellemex.DVDPlayerManager;
    using EvdaZa.Helper;
    using Ellemex.MediaLibrary.Extensions;

    using ImageProcessLib;

    [Serializable]
    public abstract class ImageEditOperation : IEquatable<ImageEditOperation>
    {
        /// <summary>
        /// A failure while creating any factory is only traced, so the remaining factories and
        /// their properties stay null.
        /// </summary>
        static ImageEditOperation()
        {
            try
            {
                imageFactory = (INMImageFactory)new ImageFactoryClass();
                operationFactory = new ImageOperationFactoryClass();
                effectsFactory = (INMImageEffectFactory)new NMImageEffectsFactoryClass();
            }
            catch (Exception ex)
            {
                MHStackTrace.Instance.Trace(ex);
            }
        }

        protected ImageEditOperation()
        {
            
        }

        protected static INMImageFactory ImageFactory
        {
            get
            {
                return imageFactory;
            }
        }

        public static INMImageOperationFactory OperationFactory
        {
            get
            {
                return operationFactory;
            }
        }

        protected static INMImageEffectFactory EffectsFactory
        {
            get
            {
                return effectsFactory;
            }
        }

        new private static INMImageFactory imageFactory;
        new private static ImageOperationFactoryClass operationFactory;
        new private static INMImageEffectFactory effectsFactory;

        protected abstract INMImageOperation CreateOperation(INMImageManager image);

        /// <summary>
        /// Applies this operation to the specified image.
        /// </summary>
        /// <param name="image">The image to apply this operation to.</param>
        public virtual void Apply(INMImageManager image)
        {
            if (image == null)
            {
                throw new ArgumentNullException("image");
            }

            // A subclass may return null to mean nothing to add, in which case the list is left
            // untouched.
            var operation = CreateOperation(image);
            if (operation != null)
            {
                image.OperationList.AddOperation(operation);
                // Only this method's runtime callable wrapper reference is dropped once the
                // operation has been handed to the list.
                if (Marshal.IsComObject(operation)) Marshal.ReleaseComObject(operation);
            }
        }

        public virtual System.IO.Stream Preview(INMImageManager image)
        {
            // Passes a default Size, which is 0 by 0, so the target size is whatever
            // CalculateTargetSize derives for an empty frame.
            return Preview(image, new Size());
        }

        public virtual System.IO.Stream Preview(INMImageManager image, Size frameSize)
        {
            if (image == null)
            {
                throw new ArgumentNullException("image");
            }

            using (StreamAdapter stream = new StreamAdapter(new MemoryStream()))
            {
                // Unlike Apply, a null operation is still passed on to image.Preview.
                var operation = CreateOperation(image);

                // Try to limit memory requirement
                var targetSize = image.CalculateTargetSize(frameSize);

                // The rendered RAW data is written through the adapter into the MemoryStream it
                // wraps.
                image.Preview(operation,
                      ImageProcess_ImageFormat.RAW,
                      targetSize,
                      stream);

                if (operation != null && Marshal.IsComObject(operation))
                {
                    Marshal.ReleaseComObject(operation);
                }

                // The stream is returned from inside the using block, so it is detached from the
                // adapter before the adapter is disposed.
                return stream.DetachOriginal();
            }
        }

        public virtual INMImageData PreviewDirect(INMImageManager image, Size frameSize)
        {
            if (image == null)
            {
                throw new ArgumentNullException("image");
            }

            var operation = CreateOperation(image);

            // Try to limit memory requirement
            var targetSize = image.CalculateTargetSize(frameSize);

            // Returns BGRA pixel data instead of a stream, scaled to the same target size as
            // Preview.
            var result = image.PreviewDirect(operation,
                                             ImageProcess_PixelFormat.BGRA,
                                             targetSize);

            if (operation != null && Marshal.IsComObject(operation))
            {
                Marshal.ReleaseComObject(operation);
            }

            return result;
        }

        public INMImageOperation GetNMImageOperation(INMImageManager image)
        {
            // The operation is not released here, so the caller is responsible for the returned
            // COM reference.
            return this.CreateOperation(image);
        }

        /// <summary>
        /// These virtual properties supply defaults that subclasses override: no zoom effect, not
        /// trial, no background, an empty app name, no thumbnail, and a display name.
        /// </summary>
        public virtual bool DoesAffectZoom
        {
            get { return false; }
        }

        public virtual bool IsTrial
        {
            get { return false; }
        }

        public virtual bool UseBackground
        {
            get { return false; }
        }

        public virtual string AppName
        {
            get { return string.Empty; }
        }

        public virtual bool HasThumbnail
        {
            get { return false; }
        }

        public virtual ImageSource Thumbnail
        {
            get { return null; }
        }

        public virtual bool HasDisplayName
        {
            get { return true; }
        }

        #region IEquatable<ImageOperation> Members

        public override int GetHashCode()
        {
            // Hashes the runtime type, which matches Equals, where two operations of the same type
            // are always equal.
            return (GetType().GetHashCode());
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ImageEditOperation);
        }

        public virtual bool Equals(ImageEditOperation other)
        {
            if (other == null)
            {
                return false;
            }

            return GetType() == other.GetType();
        }

        #endregion
    }
}
