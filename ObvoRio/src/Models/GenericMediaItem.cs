/*
 * Represents one media file as an IUIMediaItem whose MediaKind is always Video and that always
 * reports itself as not in the library, not marked, not hidden and not removed. An item is built
 * from a path or a URI, which sets Uri and derives FileName and Extension from its local path, or
 * it is copied from another IUIMediaItem. The Editing* properties let bindings update Artist,
 * Title, Album, Genre and TrackNumber with trimming and a change check. Those properties and the
 * Set* methods announce changes through ReportPropertyChanged. Refresh re-derives the file info
 * from the stored Uri and then notifies every public property at once.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Media;
using ObvoRio.Extensions;
using Ellemex.MediaLibrary;
using System.IO;

namespace ObvoRio.Models
{
    public class GenericMediaItem : INotifyPropertyChanged, IUIMediaItem
    {
        private ImageSource thumbnail;
        private Uri uri;

        /// <summary>
        /// Set from outside and read from outside; the copy constructors do not carry it over.
        /// </summary>
        public string HashValue { get; set; }

        public GenericMediaItem()
        {

        }

        /// <summary>
        /// Uri.TryCreate with UriKind.Absolute accepts a rooted path such as C:\Videos\clip.mp4 as
        /// a file URI. A relative path such as clip.mp4 fails, which leaves Uri, FileName and
        /// Extension null. needGetMetadata is passed straight to Initialize.
        /// </summary>
        public GenericMediaItem(string filePath, bool needGetMetadata = true)
        {
            if (Uri.TryCreate(filePath, UriKind.Absolute, out Uri result))
            {
                Initialize(result, needGetMetadata);
            }

            // The packaged video icon becomes the thumbnail whether or not the path parsed.
            Uri thumbnailUri = new Uri("pack://application:,,,/ObvoRio;Component/Resources/Icons/video.png");

            Thumbnail = ImageProvider.CreateImageSource(thumbnailUri, true);
        }

        /// <summary>
        /// Unlike the string constructor, this one assigns no Thumbnail. RetriveFileInfo reads
        /// itemUri.LocalPath, so itemUri must not be null.
        /// </summary>
        public GenericMediaItem(Uri itemUri)
        {
            Initialize(itemUri, true);
        }

        /// <summary>
        /// Copies 25 metadata properties, from Uri through Latitude, and does not call Initialize,
        /// so FileName and Extension come from the source rather than from the Uri. Thumbnail,
        /// HashValue, ErrorState, IsDeleted, IsPlaying and IsActive keep their defaults.
        /// </summary>
        public GenericMediaItem(IUIMediaItem other)
        {
            if (other == null)
            {
                throw new ArgumentNullException("other");
            }

            Uri = other.Uri;
            Artist = other.Artist;
            AlbumArtist = other.AlbumArtist;
            Title = other.Title;
            Album = other.Album;
            Genre = other.Genre;
            Duration = other.Duration;
            TrackNumber = other.TrackNumber;
            ProductionYear = other.ProductionYear;
            Width = other.Width;
            Height = other.Height;
            AspectRatio = other.AspectRatio;
            FileCreationTime = other.FileCreationTime;
            FileModificationTime = other.FileModificationTime;
            ItemCreationTime = other.ItemCreationTime;
            FileSize = other.FileSize;
            MimeType = other.MimeType;
            DiskNumber = other.DiskNumber;
            FileName = other.FileName;
            Extension = other.Extension;
            IsProtectedContent = other.IsProtectedContent;
            PostProcessingRotation = other.PostProcessingRotation;
            Rating = other.Rating;
            Longitude = other.Longitude;
            Latitude = other.Latitude;
        }

        public GenericMediaItem(IUIMediaItem other, ImageSource thumbnail)
            : this(other)
        {
            // A null thumbnail leaves Thumbnail null, because the chained copy constructor never
            // sets it.
            if (thumbnail != null)
            {
                Thumbnail = thumbnail;
            }
        }

        /// <summary>
        /// Re-derives FileName and Extension from the current Uri. It then raises PropertyChanged
        /// for every public property, so bindings also re-read derived values such as DisplayName
        /// and EventName.
        /// </summary>
        public void Refresh()
        {
            Initialize(Uri, true);
            thumbnail = null;
            ReportAllPropertiesChanged();
        }

        private void Initialize(Uri itemUri, bool needGetMetadata)
        {
            // Uri must be assigned before RetriveFileInfo, because that method reads
            // Uri.LocalPath.
            Uri = itemUri;
            RetriveFileInfo();
            if(needGetMetadata)
            {
                RetriveMetaData();
            }
        }

        private void RetriveMetaData()
        {
        }

        private void RetriveFileInfo()
        {
            // Example: LocalPath C:\Videos\Trip\clip.mp4 gives FileName "clip" and Extension
            // ".mp4".
            FileName = Path.GetFileNameWithoutExtension(Uri.LocalPath);
            Extension = Path.GetExtension(Uri.LocalPath);
        }

        public float AspectRatio { get; set; }

        public virtual string DisplayName
        {
            get
            {
                // Computed on each read from Title, with FileName passed to the OrFallback
                // extension. No setter raises a change for DisplayName; only Refresh does, through
                // its all-properties notification.
                return Title.OrFallback(FileName);
            }
        }

        public Uri Uri
        {
            get
            {
                return uri;
            }

            private set
            {
                uri = value;
            }
        }

        public string Artist { get; private set; }

        /// <summary>
        /// Ignores null, trims the input and stores it only if it differs. For example, "  Abba "
        /// is stored as "Abba", and entering "Abba" again raises nothing. The notification uses the
        /// name "Artist", not "EditingArtist".
        /// </summary>
        public String EditingArtist
        {
            get
            {
                return Artist;
            }
            set
            {
                if (value != null)
                {
                    string newValue = value.Trim();
                    if (newValue != Artist)
                    {
                        Artist = newValue;
                        ReportPropertyChanged("Artist");
                    }
                }
            }
        }

        public string AlbumArtist { get; set; }

        public string Title { get; set; }

        /// <summary>
        /// Same null, trim and compare rule as EditingArtist, announced as "Title".
        /// </summary>
        public string EditingTitle
        {
            get
            {
                return Title;
            }
            set
            {
                if (value != null)
                {
                    string newValue = value.Trim();
                    if (newValue != Title)
                    {
                        Title = newValue;
                        ReportPropertyChanged("Title");
                    }
                }
            }
        }

        public string Album { get; set; }

        /// <summary>
        /// Same null, trim and compare rule as EditingArtist, announced as "Album".
        /// </summary>
        public string EditingAlbum
        {
            get
            {
                return Album;
            }
            set
            {
                if (value != null)
                {
                    string newValue = value.Trim();
                    if (newValue != Album)
                    {
                        Album = newValue;
                        ReportPropertyChanged("Album");
                    }
                }
            }
        }

        public string Genre { get; set; }

        /// <summary>
        /// Same null, trim and compare rule as EditingArtist, announced as "Genre".
        /// </summary>
        public string EditingGenre
        {
            get
            {
                return Genre;
            }
            set
            {
                if (value != null)
                {
                    string newValue = value.Trim();
                    if (newValue != Genre)
                    {
                        Genre = newValue;
                        ReportPropertyChanged("Genre");
                    }
                }
            }
        }

        public TimeSpan Duration { get; set; }

        public int TrackNumber
        {
            get;
            private set;
        }

        /// <summary>
        /// Display form without padding: 7 gives "7", and 0 or a negative number gives an empty
        /// string.
        /// </summary>
        public String FormattedTrackNumber
        {
            get
            {
                if (TrackNumber <= 0)
                {
                    return String.Empty;
                }
                return TrackNumber.ToString(System.Globalization.CultureInfo.CurrentCulture);
            }
        }

        /// <summary>
        /// The getter pads to two digits, so 7 gives "07" and 12 gives "12". The setter trims its
        /// input and accepts only a positive integer that differs from the current one: " 5 " sets
        /// 5, while "abc", "0" and "-3" leave TrackNumber unchanged.
        /// </summary>
        public String EditingTrackNumber
        {
            get
            {
                if (TrackNumber <= 0)
                {
                    return String.Empty;
                }
                return TrackNumber.ToString("00", System.Globalization.CultureInfo.CurrentCulture);
            }
            set
            {
                if (value != null)
                {
                    string newValue = value.Trim();
                    int valueAsInt = 0;
                    if (Int32.TryParse(newValue, out valueAsInt) && valueAsInt != TrackNumber && valueAsInt > 0)
                    {
                        TrackNumber = valueAsInt;
                        ReportPropertyChanged("TrackNumber");
                    }
                }
            }
        }

        public int ProductionYear
        {
            get;
            private set;
        }

        public int Width
        {
            get;
            private set;
        }

        public int Height
        {
            get;
            private set;
        }

        public DateTime FileCreationTime
        {
            get;
            private set;
        }

        public DateTime FileModificationTime
        {
            get;
            private set;
        }

        public DateTime ItemCreationTime
        {
            get;
            private set;
        }

        /// <summary>
        /// Has no setter and no initializer, so it returns default(DateTime) unless a subclass
        /// overrides it.
        /// </summary>
        public virtual DateTime ItemImportTime
        {
            get;
        }

        public bool? IsProtectedContent
        {
            get;
            private set;
        }

        public ImageSource DefaultThumbnail
        {
            get
            {
                return ImageProvider.DefaultThumbnail;
            }
        }

        /// <summary>
        /// A plain auto-property: assigning it raises no PropertyChanged.
        /// </summary>
        public ImageSource Thumbnail
        {
            get;
            set;
        }

        public long FileSize
        {
            get;
            private set;
        }

        public string MimeType
        {
            get;
            private set;
        }

        public MediaKind MediaKind
        {
            get { return MediaKind.Video; }
        }

        /// <summary>
        /// Name of the folder that holds the file. C:\Videos\Trip\clip.mp4 gives "Trip"; a file in
        /// a drive root, such as C:\clip.mp4, gives an empty string because the directory is "C:\".
        /// Requires Uri to be set.
        /// </summary>
        public string EventName
        {
            get { return Path.GetFileName(Path.GetDirectoryName(Uri.LocalPath)); }
        }

        public bool IsMarked
        {
            get { return false; }
        }

        public void SetIsMarked(bool value)
        {
        }

        public int DiskNumber
        {
            get;
            private set;
        }

        public string FileName
        {
            get;
            set;
        }

        public string Extension
        {
            get;
            set;
        }

        public double Longitude
        {
            get;
            private set;
        }

        public double Latitude
        {
            get;
            private set;
        }

        public bool IsHidden
        {
            get { return false; }
        }

        public bool IsFileRemoved
        {
            get { return false; }
        }

        public ErrorState ErrorState
        {
            get;
            private set;
        }

        /// <summary>
        /// Raises "ErrorState" only when the value actually changes.
        /// </summary>
        public void SetErrorState(ErrorState value)
        {
            if (ErrorState != value)
            {
                ErrorState = value;
                ReportPropertyChanged("ErrorState");
            }
        }

        public bool IsInLibrary
        {
            get { return false; }
        }

        /// <summary>
        /// Use this method when bindings must update; the public PostProcessingRotation setter
        /// stores the value without any notification.
        /// </summary>
        public void SetPostProcessingRotation(int value)
        {
            if (PostProcessingRotation != value)
            {
                PostProcessingRotation = value;
                ReportPropertyChanged("PostProcessingRotation");
            }
        }

        public void SetIsHidden(bool value)
        {
            // Reports a failure to the Trace listeners and changes no state.
            Trace.Fail("Generic items can't be hidden");
        }

        public bool IsFileOffline
        {
            get
            {
                // True when the root of the local path is not an existing directory, for example
                // when the drive "E:\" of E:\Movies\a.mp4 is not mounted.
                return !System.IO.Directory.Exists(System.IO.Path.GetPathRoot(this.Uri.LocalPath));
            }
        }

        public bool IsDeleted { get; set; }

        public int PostProcessingRotation
        {
            get;
            set;
        }

        public int Rating
        {
            get;
            private set;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Copies the handler into a local, so an unsubscribe between the null check and the call
        /// cannot leave a null delegate to invoke. The null-array check runs only when there are
        /// subscribers. Each name is raised separately, in the order given.
        /// </summary>
        protected void ReportPropertyChanged(params String[] propertyNames)
        {
            var localEvent = this.PropertyChanged;
            if (localEvent != null)
            {
                if (propertyNames == null)
                {
                    throw new ArgumentNullException("propertyNames");
                }
                foreach (var item in propertyNames)
                {
                    localEvent(this, new PropertyChangedEventArgs(item));
                }
            }
        }

        protected void ReportAllPropertiesChanged()
        {
            var localEvent = this.PropertyChanged;
            if (localEvent != null)
            {
                // TypeDescriptor lists the public properties of the runtime type, so properties
                // added by a subclass are notified too.
                foreach (var item in TypeDescriptor.GetProperties(this).Cast<PropertyDescriptor>())
                {
                    localEvent(this, new PropertyChangedEventArgs(item.Name));
                }
            }
        }

        public override string ToString()
        {
            // Lets text-based lists and debuggers show the same name that DisplayName computes.
            return DisplayName;
        }

        private bool isPlaying = false;
        /// <summary>
        /// Raises "IsPlaying" only on a real change; IsActive below follows the same pattern.
        /// </summary>
        public bool IsPlaying
        {
            get 
            { 
                return isPlaying; 
            }
            set
            {
                if (isPlaying != value)
                {
                    isPlaying = value;
                    this.ReportPropertyChanged("IsPlaying");
                }
            }
        }

        private bool isActive = false;
        public bool IsActive
        {
            get
            {
                return isActive;
            }
            set
            {
                if (isActive != value)
                {
                    isActive = value;
                    this.ReportPropertyChanged("IsActive");
                }
            }
        }

    }
}
