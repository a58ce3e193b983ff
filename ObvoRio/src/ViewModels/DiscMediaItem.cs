/*
 * Wraps one optical disc, given as a drive path plus its DiscInfo, as a media item that other
 * views can show and start playback from. The constructor does all the real work: it picks the
 * item's Uri, stores the DiscInfo and builds a thumbnail from an icon chosen by the disc's
 * application type. DisplayName and Title are stored in dependency properties so that WPF bindings
 * see their changes. Most other members return fixed values or have private setters that this
 * class never assigns, so they keep their defaults. SetErrorState is the only method that changes
 * state after construction.
 */
using ObvoRio.Helper;
using ObvoRio.Models;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Media;

namespace ObvoRio.ViewModels
{
    /// <summary>
    /// Provide the information for any <see cref="ItemViewModel"/>.
    /// </summary>
    public class DiscMediaItem : ViewModelBase, IUIMediaItem
    {
        /// <summary>
        /// Registered with no metadata, so DisplayName reads null until it is set; the DisplayName
        /// property below only wraps GetValue and SetValue on this key.
        /// </summary>
        public static readonly DependencyProperty DisplayNameProperty =
            DependencyProperty.Register( "DisplayName", typeof( string ), typeof( DiscMediaItem ) );

        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register( "Title", typeof( string ), typeof( DiscMediaItem ) );

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the DiscMediaItem class.
        /// </summary>
        /// <param name="drive">Drive path</param>
        public DiscMediaItem(string drive, DiscInfo discInfo)
        {
            // Checked first because every later step reads discInfo; a null drive is not checked
            // and only matters when DiscPath is empty.
            if(discInfo == null)
            {
                throw new ArgumentNullException("discInfo");
            }

            // The disc's own path wins over the drive path. A bare drive such as "D:\" still forms
            // an absolute file Uri, while a relative or otherwise unparseable string makes the Uri
            // constructor throw.
            if (!String.IsNullOrEmpty(discInfo.DiscPath))
            {
                this.Uri = new Uri(discInfo.DiscPath);
            }
            else
            {
                this.Uri = new Uri(drive);
            }

            // Must be assigned before the switch, which reads the DiscInfo property rather than
            // the parameter.
            this.DiscInfo = discInfo;

            Uri thumbnailIconUri = null;

            // The four DVD variants share one icon and the two Blu-ray types share another. Any
            // type not listed, audio CDs included, falls to the generic drive icon.
            switch(DiscInfo.ApplicationType)
            {
                case ApplicationType.DVD_Video:
                case ApplicationType.DVD_Audio:
                case ApplicationType.DVD_Dash_VR:
                case ApplicationType.DVD_Plus_VR:
                    thumbnailIconUri = new Uri("pack://application:,,,/ObvoRio;Component/Resources/Icons/dvd.png");
                    break;

                case ApplicationType.BDAV:
                case ApplicationType.BDROM:
                    thumbnailIconUri = new Uri("pack://application:,,,/ObvoRio;Component/Resources/Icons/BD_Device.png");
                    break;

                case ApplicationType.AVCHD:
                    thumbnailIconUri = new Uri("pack://application:,,,/ObvoRio;Component/Resources/Icons/disc_status_avchd.png");
                    break;

                case ApplicationType.VCD:
                    thumbnailIconUri = new Uri("pack://application:,,,/ObvoRio;Component/Resources/Icons/vcd.png");
                    break;

                case ApplicationType.SVCD:
                    thumbnailIconUri = new Uri("pack://application:,,,/ObvoRio;Component/Resources/Icons/svcd.png");
                    break;

                default:
                    thumbnailIconUri = new Uri("pack://application:,,,/ObvoRio;Component/Resources/Icons/icon_driver_16.png");
                    break;
            }
            // The thumbnail is built once here; SmallThumbnail hands back this same image instead
            // of building its own.
            Thumbnail = Ellemex.MediaLibrary.ImageProvider.CreateImageSource(thumbnailIconUri,true);
        }


        #endregion Constructor

        #region Properties
        public DiscInfo DiscInfo { get; private set; }

        #region Parameters for Eventlogging 

        public float AspectRatio { get; set; } 

        #endregion

        #region DependencyProperties

        public string DisplayName
        {
            get { return (string)GetValue( DisplayNameProperty ); }
            set { SetValue( DisplayNameProperty, value ); }
        }

        #endregion

        public Uri Uri { get; private set; }

        public string Artist { get; private set; }

        public string AlbumArtist { get; private set; }

        public string Title
        {
            get { return (string)GetValue( TitleProperty ); }
            set { SetValue( TitleProperty, value ); }
        }

        public string Album { get; private set; }

        public string Genre { get; private set; }

        /// <summary>
        /// Unlike most metadata here, Duration has a public setter, so code outside this class can
        /// fill it in.
        /// </summary>
        public TimeSpan Duration { get; set; }

        public int TrackNumber { get; private set; }

        public int DiskNumber { get; private set;}

        public int ProductionYear { get; private set; }

        public int Width { get; private set; }

        public int Height { get; private set; }

        public DateTime FileCreationTime { get; private set; }

        public DateTime FileModificationTime { get; private set; }

        public DateTime ItemCreationTime { get; private set; }
        
        public DateTime ItemImportTime { get; private set; }

        /// <summary>
        /// Returns null rather than false, so callers get no protection answer either way.
        /// </summary>
        public bool? IsProtectedContent
        {
            get
            {
                return null;
            }
        }
        
        public ImageSource Thumbnail { get; set; }

        public ImageSource SmallThumbnail
        {
            get 
            {
                return this.Thumbnail; 
            }
        }

        /// <summary>
        /// Always null, so AutoSizeThumbnail is null too while SmallThumbnail gives the disc icon.
        /// </summary>
        public ImageSource RealThumbnail
        {
            get
            {
                return null;
            }
        }

        public ImageSource DefaultThumbnail
        {
            get
            {
                return Ellemex.MediaLibrary.ImageProvider.DefaultThumbnail;
            }
        }

        public ImageSource AutoSizeThumbnail
        {
            get
            {
                return this.RealThumbnail;
            }
        }

        public long FileSize { get; private set; }

        public string MimeType { get; private set; }

        /// <summary>
        /// Fixed to Videodisc for every ApplicationType, DVD_Audio included.
        /// </summary>
        public MediaKind MediaKind
        {
            get { return MediaKind.Videodisc; }
        }

        public string EventName { get; private set; }

        #endregion Properties

        /// <summary>
        /// Trace.Fail reports to the trace listeners and changes nothing, so IsHidden stays false.
        /// </summary>
        public void SetIsHidden(bool value)
        {
            Trace.Fail("Disc items can't be hidden");
        }

        #region Not Implemented

        public bool IsMarked { get { return false; } }

        public bool IsHidden { get { return false; } }

        public bool IsDeleted { get { return false; } }

        public bool IsFileRemoved { get { return false; } }

        public bool IsInLibrary { get { return false; } }

        public string FileName { get { return null; } }

        public string Extension {get { return null; } }

        public int PostProcessingRotation { get { return 0; } }

        public void SetPostProcessingRotation(int value)
        {
        }

        public void SetIsMarked(bool value)
        {
        }


        public void SourceUpdating()
        {
        }

        public string Tag
        {
            get;
            private set;
        }

        public bool IsFileOffline
        {
            get { return false; }
        }

        public int Rating
        {
            get { return 0; }
        }

        /// <summary>
        /// NaN rather than 0, because 0 is a real coordinate and would read as a valid position.
        /// </summary>
        public double Longitude
        {
            get { return double.NaN; }
        }

        public double Latitude
        {
            get { return double.NaN; }
        }

        public ErrorState ErrorState { get; private set; }

        /// <summary>
        /// The only writer of ErrorState, which stays at the enum default until this is called.
        /// </summary>
        public void SetErrorState(ErrorState value)
        {
            ErrorState = value;
        }

        #endregion Not Implemented       
    }
}
