/*
 * Shows an image read from a pack resource URI, a local drive path or an HTTP address, fetching
 * and decoding it off the UI thread and keeping the raw bytes in a cache shared by every instance.
 * The Loaded event, or a later UrlSource change, runs Load, which starts a background task;
 * LoadImage classifies the path, reads the bytes, checks their header against ImageType, decodes a
 * frozen bitmap and hands it to SetSouce. Each load records its cache key in _currentKey on the UI
 * thread, and SetSouce drops any result whose key is no longer current, so a slow earlier load
 * cannot replace a newer image. When a load fails and DefaultUrl is set, the default image is
 * loaded in its place.
 */
using System;
using System.Text;
using System.Net;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.IO;

namespace K.Controls.Controls.CacheImage
{
    public class CacheImage : Control
    {

        #region 依赖属性
        /// <summary>
        /// Width in pixels the bitmap is decoded to; Load truncates it to int, so 120.7 becomes
        /// 120, and the default 0 leaves the image at its native size.
        /// </summary>
        public static readonly DependencyProperty DecodePixelWidthProperty =
            DependencyProperty.Register("DecodePixelWidth", typeof(double), typeof(CacheImage), new PropertyMetadata((double)0));

        public static readonly DependencyProperty LoadingTextProperty =
            DependencyProperty.Register("LoadingText", typeof(string), typeof(CacheImage), new PropertyMetadata("Loading"));

        public static readonly DependencyProperty IsLoadingProperty =
            DependencyProperty.Register("IsLoading", typeof(bool), typeof(CacheImage), new PropertyMetadata(false));

        public static readonly DependencyProperty ImageSourceProperty =
            DependencyProperty.Register("ImageSource", typeof(ImageSource), typeof(CacheImage));

        public static readonly DependencyProperty UrlSourceProperty =
            DependencyProperty.Register("UrlSource", typeof(string), typeof(CacheImage),
                                        new PropertyMetadata(string.Empty,
                                            (s, e) =>
                                            {
                                                var cacheImage = s as CacheImage;
                                                // The flag stays false until the first Loaded event,
                                                // so UrlSource changes before then are ignored and
                                                // CacheImage_Loaded does the first load; after that
                                                // each change reloads.
                                                if (cacheImage.LoadEventFlag)
                                                    cacheImage.Load();
                                            }));

        public static readonly DependencyProperty IsCacheProperty =
            DependencyProperty.Register("IsCache", typeof(bool), typeof(CacheImage), new PropertyMetadata(true));

        public static readonly DependencyProperty StretchProperty =
            DependencyProperty.Register("Stretch", typeof(Stretch), typeof(CacheImage), new PropertyMetadata(Stretch.Uniform));

        /// <summary>
        /// Prefix of every cache key, so the same URL under two groups is fetched and stored
        /// separately.
        /// </summary>
        public static readonly DependencyProperty CacheGroupProperty =
            DependencyProperty.Register("CacheGroup", typeof(string), typeof(CacheImage), new PropertyMetadata("AsyncImage_Default"));

        /// <summary>
        /// Address loaded when the UrlSource load fails; an empty value turns the fallback off.
        /// </summary>
        public static readonly DependencyProperty DefaultUrlProperty =
            DependencyProperty.Register("DefaultUrl", typeof(string), typeof(CacheImage), new PropertyMetadata(""));

        #endregion

        #region 枚举
        /// <summary>
        /// Values are compared with the decimal digits of a file's first two bytes joined together,
        /// as built in GetImageType; any other result counts as Invalid.
        /// </summary>
        public enum ImageType
        {
            Invalid = 0,
            Gif = 7173,
            Jpg = 255216,
            Png = 13780,
            Bmp = 6677,
            Webp = 8273
        }

        /// <summary>
        /// Result of ValidatePathType, which selects the reader LoadImage uses.
        /// </summary>
        public enum PathType
        {
            Invalid = 0x0,
            Local = 0x1,
            Http = 0x2,
            Resources = 0x3
        }
        #endregion

        #region 属性


        public double DecodePixelWidth
        {
            get { return (double)GetValue(DecodePixelWidthProperty); }
            set { SetValue(DecodePixelWidthProperty, value); }
        }

        public string LoadingText
        {
            get { return GetValue(LoadingTextProperty) as string; }
            set { SetValue(LoadingTextProperty, value); }
        }

        public bool IsLoading
        {
            get { return (bool)GetValue(IsLoadingProperty); }
            set { SetValue(IsLoadingProperty, value); }
        }

        public string UrlSource
        {
            get { return GetValue(UrlSourceProperty) as string; }
            set { SetValue(UrlSourceProperty, value); }
        }

        public ImageSource ImageSource
        {
            get { return GetValue(ImageSourceProperty) as ImageSource; }
            set { SetValue(ImageSourceProperty, value); }
        }

        public bool IsCache
        {
            get { return (bool)GetValue(IsCacheProperty); }
            set { this.SetValue(IsCacheProperty, value); }
        }

        public Stretch Stretch
        {
            get { return (Stretch)GetValue(StretchProperty); }
            set { SetValue(StretchProperty, value); }
        }

        public string CacheGroup
        {
            get { return GetValue(CacheGroupProperty) as string; }
            set { SetValue(CacheGroupProperty, value); }
        }

        public string DefaultUrl
        {
            get { return GetValue(DefaultUrlProperty) as string; }
            set { SetValue(DefaultUrlProperty, value); }
        }

        /// <summary>
        /// Key of the latest default-image load, set by LoadDefaultImage.
        /// </summary>
        public string DefaultCacheKey { get; set; }

        #endregion

        #region 静态方法

        /// <summary>
        /// The style override makes WPF look up this control's default template by the CacheImage
        /// type; the cache is static, so all instances in the process share it.
        /// </summary>
        static CacheImage()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CacheImage), new FrameworkPropertyMetadata(typeof(CacheImage)));
            ImageCacheList = new ConcurrentDictionary<string, Tuple<ImageType, byte[]>>();
        }

        #endregion


        #region 私有变量
        /// <summary>
        /// Matches, ignoring case, a drive letter from C to J, a backslash-separated path and a
        /// jpg, jpeg, png or gif ending; other local files classify as Invalid.
        /// </summary>
        private const string _StrLocalRegex = @"^([C-J]):\\([^:&]+\\)*([^:&]+).(jpg|jpeg|png|gif)$";
        /// <summary>
        /// Matches http or https, then ://, then at least one character that is none of *, +, @ or
        /// !.
        /// </summary>
        private const string _StrHttpRegex = @"^(https|http):\/\/[^*+@!]+$";
        private System.Windows.Controls.Image _image;
        /// <summary>
        /// Set after the first Loaded event so UrlSource changes trigger loads only once the
        /// template's image part has been looked up.
        /// </summary>
        private bool LoadEventFlag = false;
        /// <summary>
        /// Cache key of the load whose image may still be shown. Read and written on the UI thread.
        /// </summary>
        private string _currentKey;
        /// <summary>
        /// Keyed by CacheGroup, an underscore and the URL; holds raw file bytes with their detected
        /// type rather than decoded bitmaps, so each hit is decoded at the requesting control's
        /// DecodePixelWidth.
        /// </summary>
        private static IDictionary<string, Tuple<ImageType, byte[]>> ImageCacheList;
        #endregion

        #region 构造方法

        public CacheImage()
        {
            this.Loaded += CacheImage_Loaded;
        }

        /// <summary>
        /// Looks up the template's image part, runs the first load, and only then lets later
        /// UrlSource changes reload.
        /// </summary>
        private void CacheImage_Loaded(object sender, RoutedEventArgs e)
        {
            _image = this.GetTemplateChild("image") as System.Windows.Controls.Image;
            this.Load();
            LoadEventFlag = true;
        }

        #endregion

        #region Load
        private void Load()
        {
            // When the image part is missing and ApplyTemplate reports no new template was built,
            // OnApplyTemplate is called directly and the part looked up again; if it is still
            // missing, nothing loads.
            if (this._image == null && !this.ApplyTemplate())
            {
                this.OnApplyTemplate();
                _image = this.GetTemplateChild("image") as System.Windows.Controls.Image;
            }
            if (this._image == null)
            {
                return;
            }
            string url = UrlSource;
            if (!string.IsNullOrEmpty(url))
            {
                // Dependency properties can only be read on the UI thread, so their values are
                // copied into locals before the background task starts.
                var pixelWidth = (int)DecodePixelWidth;
                var isCache = IsCache;
                // With the default group and a url of x.png, the key is AsyncImage_Default_x.png.
                var cacheKey = string.Format("{0}_{1}", CacheGroup, url);
                // The loading state is raised only for keys not already in the cache.
                IsLoading = !ImageCacheList.ContainsKey(cacheKey);
                // Recorded before the task starts so that results from any earlier load of this
                // control that is still running are dropped by SetSouce.
                _currentKey = cacheKey;
                Task.Factory.StartNew(() =>
                {
                    var result = LoadImage(url, pixelWidth, isCache, cacheKey);
                    if (!result)
                    {
                        this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            // A newer load has started, so this result no longer decides the image.
                            if (_currentKey != cacheKey || string.IsNullOrEmpty(DefaultUrl))
                            {
                                return;
                            }
                            // The current key is switched to the default image's key first, so the
                            // SetSouce check accepts the fallback result instead of discarding it.
                            _currentKey = string.Format("{0}_{1}", CacheGroup, DefaultUrl);
                            LoadDefaultImage();
                        }));
                    }
                }).ContinueWith(r =>
                {
                    // Runs once the task ends, whether it succeeded, failed or threw, and clears
                    // IsLoading on the UI thread.
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        IsLoading = false;
                    }));
                });
            }
        }


        private void LoadDefaultImage()
        {
            // Reads DefaultUrl and the other properties on the UI thread, then runs LoadImage
            // there synchronously, so the fallback fetch and decode happen on the dispatcher
            // thread.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (string.IsNullOrEmpty(DefaultUrl))
                {
                    return;
                }
                var pixelWidth = (int)DecodePixelWidth;
                var isCache = IsCache;
                DefaultCacheKey = string.Format("{0}_{1}", CacheGroup, DefaultUrl);
                var url = DefaultUrl;
                LoadImage(url, pixelWidth, isCache, DefaultCacheKey);
            }));
            
        }
        #endregion

        #region 私有方法
        private bool LoadImage(string url,int pixelWidth,bool isCache,string cacheKey)
        {
            // A cache hit decodes the stored bytes at this caller's pixel width and publishes
            // them, skipping the path checks and the isCache flag.
            if (ImageCacheList.ContainsKey(cacheKey))
            {
                Tuple<ImageType, byte[]> item = ImageCacheList[cacheKey];
                var source = LoadStaticImage(item.Item2, pixelWidth, item.Item1);
                SetSouce(source, cacheKey);
                return true;
            }
            // An unrecognised address fails early, which lets Load fall back to DefaultUrl.
            var pathType = ValidatePathType(url);
            if (pathType == PathType.Invalid)
            {
                return false;
            }

            byte[] imgBytes = null;
            Stopwatch stopWatch = new Stopwatch();
            stopWatch.Start();
            if (pathType == PathType.Local)
            {
                imgBytes = LoadFromLocal(url);
            }
            else if (pathType == PathType.Http)
            {
                imgBytes = LoadFromHttp(url);
            }
            else if (pathType == PathType.Resources)
            {
                imgBytes = LoadFromApplicationResource(url);
            }
            stopWatch.Stop();
            // Each reader returns null on any failure, so a missing file, a failed download or an
            // unreadable resource all end here as false.
            if (imgBytes == null)
            {
                return false;
            }
            // Bytes whose header matches no ImageType value are rejected before any decoding.
            var imageType = GetImageType(imgBytes);
            if (imageType == ImageType.Invalid)
            {
                imgBytes = null;
                return false;
            }
            // Gif is decoded like the other formats, which shows its first frame.
            {
                var source = LoadStaticImage(cacheKey, imgBytes, pixelWidth, isCache, imageType);
                SetSouce(source, cacheKey);
            }
            return true;
        }

        private void SetSouce(ImageSource source, string cacheKey)
        {
            // Publishes through the application's dispatcher because this is also called from the
            // worker thread; the bitmap was frozen, so it can cross threads.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                // A result whose load has been replaced by a newer one is not shown.
                if (cacheKey != _currentKey)
                {
                    return;
                }
                ImageSource = source;
                // Both the ImageSource property and the template image are set, so bindings to
                // ImageSource see the same bitmap.
                _image.Source = source;
            }));
        }

        

        private PathType ValidatePathType(string path)
        {
            // Checked first and case-sensitively, so pack URIs are treated as application
            // resources before either regex runs.
            if (path.StartsWith("pack://"))
            {
                return PathType.Resources;

            }
            if (System.Text.RegularExpressions.Regex.IsMatch(path, _StrLocalRegex, System.Text.RegularExpressions.RegexOptions.IgnoreCase))
            {
                return PathType.Local;
            }
            if (System.Text.RegularExpressions.Regex.IsMatch(path, _StrHttpRegex, System.Text.RegularExpressions.RegexOptions.IgnoreCase))
            {
                return PathType.Http;
            }
            return PathType.Invalid;
        }

        private ImageType GetImageType(byte[] bytes)
        {
            ImageType type = ImageType.Invalid;
            try
            {
                // Joins the decimal forms of the first two bytes as text and parses the result:
                // bytes 12 and 34 give 1234, which is not defined and so is Invalid. An array
                // shorter than two bytes throws and is caught as Invalid.
                int headerCode = Convert.ToInt32(string.Format("{0}{1}", bytes[0], bytes[1]));
                if (!Enum.IsDefined(typeof(ImageType), headerCode))
                {
                    type = ImageType.Invalid;
                }
                else
                {
                    type = (ImageType)headerCode;
                }
            }
            catch (Exception)
            {
                type = ImageType.Invalid;
            }
            return type;
        }

        private byte[] LoadFromHttp(string url)
        {
            try
            {
                // Proxy is set to null so no system proxy is used; any download error is swallowed
                // and yields null.
                using (var myWebClient = new WebClient { Proxy = null })
                {
                    return myWebClient.DownloadData(url);
                };
            }
            catch (Exception)
            {
            }
            return null;
        }

        private byte[] LoadFromLocal(string path)
        {
            if (!System.IO.File.Exists(path))
            {
                return null;
            }
            try
            {
                return File.ReadAllBytes(path);
            }
            catch (Exception)
            {
                return null;
            }
        }

        private byte[] LoadFromApplicationResource(string path)
        {
            // Any exception while opening or reading the resource gives null.
            try
            {
                var resource = Application.GetResourceStream(new Uri(path, UriKind.RelativeOrAbsolute));
                if (resource.Stream.CanRead)
                {
                    using (resource.Stream)
                    {
                        var bytes = new byte[resource.Stream.Length];
                        resource.Stream.Read(bytes, 0, bytes.Length);
                        return bytes;
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }
            return null;
        }

        /// <summary>
        /// Decodes first, then stores the raw bytes if isCache is true and the key is absent; if
        /// another thread adds the same key between the check and Add, the exception is caught and
        /// the decoded image is still returned.
        /// </summary>
        private ImageSource LoadStaticImage(string cacheKey, byte[] imgBytes, int pixelWidth, bool isCache, ImageType imageType)
        {
            var imageSource = LoadStaticImage(imgBytes, pixelWidth, imageType);
            try
            {
                if (isCache)
                {
                    if (!ImageCacheList.ContainsKey(cacheKey))
                    {
                        ImageCacheList.Add(cacheKey, new Tuple<ImageType, byte[]>(imageType, imgBytes));
                    }
                }
            }
            catch (Exception)
            {
                return imageSource;
            }
            return imageSource;

        }

        private ImageSource LoadStaticImage(byte[] imgBytes, int pixelWidth, ImageType imageType)
        {
            // OnLoad reads the whole stream during EndInit, so the finished bitmap no longer
            // depends on the stream.
            var bi = new BitmapImage { CacheOption = BitmapCacheOption.OnLoad };
            bi.BeginInit();
            // A width of 0 leaves DecodePixelWidth unset and the image decodes at full size; since
            // only width is given, height scales to keep the aspect ratio.
            if (pixelWidth != 0)
            {
                bi.DecodePixelWidth = pixelWidth;
            }
            var memoryStream = new MemoryStream();
            // WebP bytes are decoded by the Imazen decoder into a System.Drawing bitmap and
            // re-encoded as PNG, which BitmapImage can read; the position is reset so decoding
            // starts at the first byte.
            if (imageType == ImageType.Webp)
            {
                var Decoder = new Imazen.WebP.SimpleDecoder();
                var bitmap = Decoder.DecodeFromBytes(imgBytes, imgBytes.Length);
                bitmap.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Png);
                memoryStream.Position = 0;
            }
            else
            {
                memoryStream = new MemoryStream(imgBytes);
            }
            bi.StreamSource = memoryStream;
            bi.EndInit();
            // Freezing makes the bitmap read-only, so it can be used on the UI thread even though
            // it was built on a worker thread.
            bi.Freeze();
            return bi;
        }
        #endregion
    }
}
