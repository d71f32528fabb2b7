using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

namespace AutoBackup
{
    /// <summary>
    /// Base class for all style objects to provide basic notification events.
    /// </summary>
    public abstract class StyleObject : INotifyPropertyChanged
    {
        /// <summary>
        /// Not serialized, because Parent is XmlIgnore. After FormStyleLibrary.Load it stays null
        /// until code assigns it, and child changes stop bubbling at any object without a parent.
        /// </summary>
        StyleObject _parent;

        /// <summary>
        /// Occurs when a property on the object has a value change.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the <see cref="PropertyChanged" /> event.
        /// </summary>
        /// <param name="propertyName">The name of the property that changed.</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));

            // Every change is also reported as a child change of this object itself.
            // ChildPropertyChanged handlers at every level therefore see it, with SubObject set to
            // the object that changed.
            OnChildPropertyChanged(this, propertyName);
        }

        /// <summary>
        /// Occurs when a property on a subobject has changed providing
        /// notification settings and containing control to invalidate.
        /// </summary>
        public event ChildPropertyChangedEventHandler ChildPropertyChanged;

        /// <summary>
        /// Raises the <see cref="ChildPropertyChanged" /> event.
        /// </summary>
        /// <param name="subObject">The sub object.</param>
        /// <param name="propertyName">The name of the property that changed.</param>
        protected virtual void OnChildPropertyChanged(StyleObject subObject, string propertyName)
        {
            if (ChildPropertyChanged != null)
                ChildPropertyChanged(this, new ChildPropertyChangedEventArgs(subObject, propertyName));

            // Walks up the Parent chain, passing the original sub-object unchanged, and each
            // ancestor raises its own event with itself as sender. A cycle in Parent would recurse
            // without end.
            if (Parent != null)
                Parent.OnChildPropertyChanged(subObject, propertyName);
        }

        /// <summary>
        /// Gets or sets the parent.
        /// </summary>
        /// <value>The parent.</value>
        [XmlIgnore]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public StyleObject Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }
    }

    /// <summary>
    /// Contains the notification of a <see cref="StyleObject" /> that has a sub-object that
    /// has had a property change but does not indicate the source of the setting that changed.
    /// </summary>
    public class ChildPropertyChangedEventArgs : PropertyChangedEventArgs
    {
        private readonly StyleObject _subObject;
        /// <summary>
        /// Initializes a new instance of the <see cref="ChildPropertyChangedEventArgs"/> class.
        /// </summary>
        /// <param name="subObject">The sub object.</param>
        /// <param name="propertyName">The name of the property that changed.</param>
        public ChildPropertyChangedEventArgs(StyleObject subObject, string propertyName)
            : base(propertyName)
        {
            _subObject = subObject;
        }

        /// <summary>
        /// Gets the style sub-object that has changed a property.
        /// </summary>
        /// <value>The <see cref="StyleObject" /> that had the child property changed.</value>
        public StyleObject SubObject
        {
            get { return _subObject; }
        }
    }

    [XmlRoot("styleLibrary")]
    public class FormStyleLibrary : StyleObject
    {
        /// <summary>
        /// Styles has no setter, so XmlSerializer adds the loaded items to this existing list. The
        /// list must therefore be created here.
        /// </summary>
        private List<FormStyle> _styles = new List<FormStyle>();
        /// <summary>
        /// Written as the schemaVersion attribute. A file without that attribute loads with "1.0".
        /// </summary>
        private string _version = "1.0";
        /// <summary>
        /// A file without the defaultStyleName attribute loads with "Default".
        /// </summary>
        private string _defaultStyleName = "Default";

        /// <summary>
        /// Gets a list of <see cref="FormStyle"/> items that are in this library.
        /// </summary>
        /// <value>The list of <see cref="FormStyle"/> items.</value>
        [XmlArray("styles")]
        [Description("List of styles contained in this library")]
        public List<FormStyle> Styles
        {
            get { return _styles; }
        }

        [XmlAttribute("schemaVersion")]
        [Description("Version of Xml Schema the style library was saved")]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string SchemaVersion
        {
            get
            {
                return _version;
            }
            set
            {
                _version = value;
            }
        }

        /// <summary>
        /// Gets/sets the style used when no control or style is explicitly assigned a style.
        /// </summary>
        /// <value>Name of the default style.</value>
        [XmlAttribute("defaultStyleName")]
        [Description("Name of default style in this library")]
        public string DefaultStyleName
        {
            get 
            {
                return _defaultStyleName;
            }
            set 
            {
                _defaultStyleName = value;
            }
        }

        /// <summary>
        /// Reads a whole library from the stream's current position. With the default reader
        /// settings, disposing the reader leaves the stream open, so the caller still owns it.
        /// Malformed or mismatched XML surfaces as InvalidOperationException from Deserialize.
        /// </summary>
        internal static FormStyleLibrary Load(Stream stream)
        {
            using (XmlReader getStringReader = XmlReader.Create(stream))
            {
                XmlSerializer styleLibrarySerializer = new XmlSerializer(typeof(FormStyleLibrary));
                FormStyleLibrary result = (FormStyleLibrary)styleLibrarySerializer.Deserialize(getStringReader);
                return result;
            }
        }

        /// <summary>
        /// Writes indented XML at the stream's current position. Disposing the writer flushes it
        /// but leaves the stream open for the caller.
        /// </summary>
        internal void Save(Stream stream)
        {
            XmlWriterSettings xmlSettings = new XmlWriterSettings();
            xmlSettings.Indent = true;
            using (XmlWriter xmlWriter = XmlWriter.Create(stream, xmlSettings))
            {
                XmlSerializer getStringSerializer = new XmlSerializer(typeof(FormStyleLibrary));
                getStringSerializer.Serialize(xmlWriter, this);
            }
        }
    }

    /// <summary>
    /// Represents the method that handles the <see cref="StyleObject.ChildPropertyChanged" />
    /// event.
    /// </summary>
    /// <param name="sender">The style object that raises the event.</param>
    /// <param name="e">The event data, naming the sub-object and its changed property.</param>
    public delegate void ChildPropertyChangedEventHandler(object sender, ChildPropertyChangedEventArgs e);

    /// <summary>
    /// How the image of an <see cref="ImageStyle" /> fills the bounds it is drawn into.
    /// </summary>
    public enum ImageSizeMode
    {
        /// <summary>
        /// The image is drawn at its own size at the top left corner of the bounds.
        /// </summary>
        Normal,
        /// <summary>
        /// The image fills the bounds. The parts inside StretchMargins keep their size and only
        /// the middle stretches.
        /// </summary>
        Stretched
    }

    /// <summary>
    /// An image and the way it is drawn, used for the frame and for each state of a caption
    /// button.
    /// </summary>
    public class ImageStyle : StyleObject
    {
        private Image _image;
        private ImageSizeMode _sizeMode;
        private Padding _stretchMargins;

        /// <summary>
        /// Gets or sets the image. Null draws nothing. Images are not written by XmlSerializer.
        /// </summary>
        [XmlIgnore]
        public Image Image
        {
            get { return _image; }
            set { _image = value; }
        }

        /// <summary>
        /// Gets or sets how the image fills its bounds.
        /// </summary>
        public ImageSizeMode SizeMode
        {
            get { return _sizeMode; }
            set { _sizeMode = value; }
        }

        /// <summary>
        /// Gets or sets the edges of the image, in image pixels, that keep their size when the
        /// image is <see cref="ImageSizeMode.Stretched" />.
        /// </summary>
        public Padding StretchMargins
        {
            get { return _stretchMargins; }
            set { _stretchMargins = value; }
        }
    }

    /// <summary>
    /// Size, spacing and the images per state of one caption button.
    /// </summary>
    public class ButtonStyle : StyleObject
    {
        private readonly ImageStyle _normalState = new ImageStyle();
        private readonly ImageStyle _disabledState = new ImageStyle();
        private readonly ImageStyle _activeState = new ImageStyle();
        private readonly ImageStyle _hoverState = new ImageStyle();
        private Size _size;
        private Padding _margin;

        /// <summary>
        /// Gets or sets the size of the button on the title strip.
        /// </summary>
        public Size Size
        {
            get { return _size; }
            set { _size = value; }
        }

        /// <summary>
        /// Gets or sets the space around the button. Top is the distance from the top of the
        /// window; Right and Left are the gaps to the right hand and left hand neighbours, the
        /// right window edge being the first neighbour.
        /// </summary>
        public Padding Margin
        {
            get { return _margin; }
            set { _margin = value; }
        }

        /// <summary>
        /// Gets the image of the button when it is neither hovered nor pressed.
        /// </summary>
        public ImageStyle NormalState
        {
            get { return _normalState; }
        }

        /// <summary>
        /// Gets the image of the button while the form is disabled.
        /// </summary>
        public ImageStyle DisabledState
        {
            get { return _disabledState; }
        }

        /// <summary>
        /// Gets the image of the button while it is pressed.
        /// </summary>
        public ImageStyle ActiveState
        {
            get { return _activeState; }
        }

        /// <summary>
        /// Gets the image of the button while the mouse is over it.
        /// </summary>
        public ImageStyle HoverState
        {
            get { return _hoverState; }
        }
    }

    /// <summary>
    /// The look of a <see cref="CustomBorderForm" /> frame: its image, the caption buttons, the
    /// title and where the client area and the icon sit.
    /// </summary>
    public class FormStyle : StyleObject
    {
        private readonly ImageStyle _normalState = new ImageStyle();
        private readonly ButtonStyle _closeButton = new ButtonStyle();
        private readonly ButtonStyle _maximizeButton = new ButtonStyle();
        private readonly ButtonStyle _minimizeButton = new ButtonStyle();
        private readonly ButtonStyle _restoreButton = new ButtonStyle();
        private Color _titleColor;
        private Font _titleFont;
        private Padding _clientAreaPadding;
        private Padding _iconPadding;

        /// <summary>
        /// Gets the image of the whole window frame.
        /// </summary>
        public ImageStyle NormalState
        {
            get { return _normalState; }
        }

        /// <summary>
        /// Gets the close button, the rightmost caption button.
        /// </summary>
        public ButtonStyle CloseButton
        {
            get { return _closeButton; }
        }

        /// <summary>
        /// Gets the maximize button, shown left of the close button while the form is not
        /// maximized.
        /// </summary>
        public ButtonStyle MaximizeButton
        {
            get { return _maximizeButton; }
        }

        /// <summary>
        /// Gets the minimize button, the leftmost caption button.
        /// </summary>
        public ButtonStyle MinimizeButton
        {
            get { return _minimizeButton; }
        }

        /// <summary>
        /// Gets the restore button, shown in place of the maximize button while the form is
        /// maximized.
        /// </summary>
        public ButtonStyle RestoreButton
        {
            get { return _restoreButton; }
        }

        /// <summary>
        /// Gets or sets the color of the title text.
        /// </summary>
        public Color TitleColor
        {
            get { return _titleColor; }
            set { _titleColor = value; }
        }

        /// <summary>
        /// Gets or sets the font of the title text. Null uses the form's font. Fonts are not
        /// written by XmlSerializer.
        /// </summary>
        [XmlIgnore]
        public Font TitleFont
        {
            get { return _titleFont; }
            set { _titleFont = value; }
        }

        /// <summary>
        /// Gets or sets the frame's width on each side. The client area sits inside it; its Top
        /// is also the height of the title strip.
        /// </summary>
        public Padding ClientAreaPadding
        {
            get { return _clientAreaPadding; }
            set { _clientAreaPadding = value; }
        }

        /// <summary>
        /// Gets or sets where the form's icon sits: Left and Top from the window's top left
        /// corner, Right the gap between the icon and the title text.
        /// </summary>
        public Padding IconPadding
        {
            get { return _iconPadding; }
            set { _iconPadding = value; }
        }
    }
}
