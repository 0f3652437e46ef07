/*
 * Defines the XML-serializable data model: a BrainDump root holds a tree of BrainDumpEntry items,
 * and each entry owns a BrainDumpEntryCollection of children. Links run both ways. Assigning
 * Children sets that collection's Parent to the entry, and Add sets each entry's ParentCollection
 * to the collection it joins, so code can climb from an entry to its parent entry through
 * ParentCollection.Parent. XmlIgnore keeps the serializer from following ParentCollection back up
 * the tree. Notes are written as a CDATA section through CDATA's own IXmlSerializable code.
 */
using System;
using System.Xml.Serialization;
using System.Collections;

namespace BrainDump
{
	[XmlRoot("BrainDump")]
	public class BrainDump
	{
		private string _fileName;
		/// <summary>
		/// Created in the constructor, so a new root starts with an empty list rather than null.
		/// </summary>
		public BrainDumpEntryCollection Entries;

		public BrainDump()
		{
			this.Entries = new BrainDumpEntryCollection();
		}

		public string FileName
		{
			get { return _fileName; }
			set { _fileName = value; }
		}
	}

	#region BrainDump Entry
	public class BrainDumpEntry
	{
		private string _caption;
		private CDATA _notes;
		private BrainDumpEntryCollection _children;
		/// <summary>
		/// This is the collection the entry sits in, set by BrainDumpEntryCollection.Add; the
		/// owning entry is that collection's Parent.
		/// </summary>
		private BrainDumpEntryCollection _parent;
		private bool _autoExpand;
		private DateTime _created;
		private DateTime _lastChanged;

		public bool AutoExpand { 
			get { return _autoExpand; }
			set { _autoExpand = value; }
		}

		public DateTime Created {
			get { return _created; }
			set { _created = value; }
		}

		public DateTime LastChanged {
			get { return _lastChanged; }
			set { _lastChanged = value; }
		}
		
		public string Caption
		{
			get { return _caption; }
			set { _caption = value; }
		}
		
		public CDATA Notes
		{
			get { return _notes; }
			set { _notes = value; }
		}

		[XmlIgnore]
		public BrainDumpEntryCollection ParentCollection
		{
			get { return this._parent; }
			set { _parent = value; }
		}
		
		public BrainDumpEntryCollection Children
		{
			get { return _children; }
			// Stamps the new collection's Parent with this entry, and a null value throws
			// NullReferenceException at that stamp.
			set
			{
				this._children = value;
				this._children.Parent = this;
			}
		}
		

		public BrainDumpEntry() 
		{
			this._notes = new CDATA("");
			// Goes through the Children setter rather than the field, so the empty child
			// collection gets its Parent link.
			this.Children = new BrainDumpEntryCollection();
		}

		/// <summary>
		/// Runs the parameterless constructor first so Children exists, then replaces the empty
		/// notes with the given CDATA.
		/// </summary>
		public BrainDumpEntry(string _caption, CDATA _notes) : this()
		{
			this._caption = _caption;
			this._notes = _notes;
		}

		public override string ToString()
		{
			return _caption;
		}
	}
	#endregion
	#region BrainDump Entry Collection
	/// <summary>
	/// A typed wrapper over CollectionBase's untyped List, where each member casts or forwards to
	/// List.
	/// </summary>
	[Serializable]
	public class BrainDumpEntryCollection : System.Collections.CollectionBase
	{
		private BrainDumpEntry _parent;
		/// <summary>
		/// Only stored here, because nothing in this class orders entries by it.
		/// </summary>
		private bool _sorted;

		public BrainDumpEntry Parent
		{
			get { return _parent; }
			set { _parent = value; }
		}

		public bool Sorted
		{
			get { return this._sorted; }
			set { this._sorted = value; }
		}
		
		public BrainDumpEntryCollection()
		{
		}

		/// <summary>
		/// Adding through Add re-points every copied entry's ParentCollection to this new
		/// collection, so the source's entries then report this one as their container.
		/// </summary>
		public BrainDumpEntryCollection(BrainDumpEntryCollection val)
		{
			this.AddRange(val);
		}

		public BrainDumpEntryCollection(BrainDumpEntry[] val)
		{
			this.AddRange(val);
		}

		/// <summary>
		/// Indexer (c# spec) for collection
		/// </summary>
		public BrainDumpEntry this[int index]
		{
			get { return ((BrainDumpEntry)(List[index])); }
			set { List[index] = value; }
		}

		/// <summary>
		/// Add method for child entry collection
		/// </summary>
		public int Add(BrainDumpEntry val)
		{
			// Claims the entry before adding it, so an entry added to two collections reports only
			// the latest one.
			val.ParentCollection = this;
			return List.Add(val);
		}
		
		/// <summary>
		/// AddRange method.
		/// </summary>
		public void AddRange(BrainDumpEntry[] val)
		{
			for (int i = 0; (i < val.Length); i = (i + 1)) {
				this.Add(val[i]);
			}
		}
		
		public void AddRange(BrainDumpEntryCollection val)
		{
			for (int i = 0; (i < val.Count); i = (i + 1)) {
				this.Add(val[i]);
			}
		}

		/// <summary>
		/// BrainDumpEntry Collection.Contains(BrainDumpEntry)
		/// </summary>
		public bool Contains(BrainDumpEntry val)
		{
			return List.Contains(val);
		}

		/// <summary>
		/// BrainDumpEntry Collection.CopyTo(BrainDumpEntry)
		/// </summary>
		public void CopyTo(BrainDumpEntry[] array, int index)
		{
			this.List.CopyTo(array, index);
		}

		/// <summary>
		/// BrainDumpEntry Collection.IndexOf(BrainDumpEntry)
		/// </summary>
		public int IndexOf(BrainDumpEntry val)
		{
			return List.IndexOf(val);
		}

		/// <summary>
		/// BrainDumpEntry Collection.Insert(int, BrainDumpEntry)
		/// </summary>
		public void Insert(int index, BrainDumpEntry val)
		{
			List.Insert(index, val);
		}

		/// <summary>
		/// Returns an enumerator that can iterate through
		/// the BrainDumpEntry Collection
		/// </summary>
		public new BrainDumpEntryEnumerator GetEnumerator()
		{
			// Hides CollectionBase.GetEnumerator, so foreach over this type yields BrainDumpEntry
			// values without casts.
			return new BrainDumpEntryEnumerator(this);
		}
		
		/// <summary>
		/// BrainDumpEntry Collection.Remove(BrainDumpEntry)
		/// </summary>
		public void Remove(BrainDumpEntry val)
		{
			List.Remove(val);
		}

		/// <summary>
		/// Enumerator for BrainDumpEntry Collection
		/// </summary>
		public class BrainDumpEntryEnumerator : System.Collections.IEnumerator
		{
			private System.Collections.IEnumerator baseEnumerator;
			
			public BrainDumpEntryEnumerator(BrainDumpEntryCollection mappings)
			{
				// The cast to IEnumerable reaches CollectionBase's own enumerator instead of
				// calling the hiding GetEnumerator, which would recurse forever.
				this.baseEnumerator = ((System.Collections.IEnumerable)(mappings)).GetEnumerator();
			}
			
			public BrainDumpEntry Current
			{
				get { return ((BrainDumpEntry)(this.baseEnumerator.Current)); }
			}
			
			object System.Collections.IEnumerator.Current
			{
				get { return baseEnumerator.Current; }
			}
			
			public bool MoveNext()
			{
				return baseEnumerator.MoveNext();
			}

			public void Reset()
			{
				baseEnumerator.Reset();
			}
		}
	}
	#endregion

	#region CDATA

	/// <summary>
	/// Wraps note text so XmlSerializer writes it as a CDATA section instead of escaped text.
	/// </summary>
	public class CDATA : System.Xml.Serialization.IXmlSerializable
	{
		
		private string text;

        public CDATA() { }

		public CDATA(string text)
		{
			this.text = text;
		}

		public string Value
		{
			get { return this.text; }
			set { this.text = value; }
		}

		void System.Xml.Serialization.IXmlSerializable.WriteXml(System.Xml.XmlWriter writer)
		{
			// Trims leading and trailing whitespace on every save. An instance built with the
			// parameterless constructor and never given a Value has null text and throws here.
			writer.WriteCData(this.text.Trim());
		}

		System.Xml.Schema.XmlSchema System.Xml.Serialization.IXmlSerializable.GetSchema()
		{
			return null;
		}

		void System.Xml.Serialization.IXmlSerializable.ReadXml(System.Xml.XmlReader reader)
		{
			// ReadElementString returns the element's content, CDATA included, as a string and
			// moves past the end tag.
			this.text = reader.ReadElementString();
		}
	}

	#endregion
}
