using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.IO;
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
}
