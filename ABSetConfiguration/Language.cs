/*
 * Defines event-argument types that carry mouse and paint data for a window's non-client area,
 * plus a per-language table of label strings. A Language pairs a LanguageInfo record (LCID and
 * names) with an ordered label list. Construct it, call Init to fill both parts, then use Length
 * and Search to look labels up by position.
 */
using System;
using System.ServiceProcess;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace ABSetConfiguration
{
	[System.Diagnostics.DebuggerStepThrough]
	public class NonClientMouseEventArgs : MouseEventArgs
	{
		public NonClientMouseEventArgs(MouseButtons button, int clicks, int x, int y, int delta, int hitTest): base(button, clicks, x, y, delta)
		{  
			_hitTest = hitTest; 
		}

		int _hitTest; 
		public int HitTest
		{ 	
			get { return _hitTest; }
			set { _hitTest = value ; }
		}

		bool _handled;
		
		public bool Handled
		{
			get { return _handled; } 
			set { _handled = value; }
		}
	
	}

	[System.Diagnostics.DebuggerStepThrough]
	public class NonClientPaintEventArgs: EventArgs
	{
		public NonClientPaintEventArgs(Graphics g, Rectangle bounds, Region clipRegion)
		{
			_graphics = g;
			_bounds = bounds;
			_clipRegion = clipRegion;
		}
		private Rectangle _bounds;
		public Rectangle Bounds
		{get { return _bounds; }}

		private Region _clipRegion;
		public Region ClipRegion
		{get { return _clipRegion; }}

		private Graphics _graphics;
		public Graphics Graphics
		{get { return _graphics; }}
	}

	public class LanguageInfo 
	{
		 public int LCID;
		 public string strName;
		 public string strDisplayName;
		 public string strNativeName;
		 public string strEnglishName;

		 public LanguageInfo() 
		{
			// A fresh record holds LCID 0 and empty names rather than nulls.
			LCID = 0;
			strName="";
			strDisplayName="";
			strNativeName="";
			strEnglishName="";
		}
	}
	
	public class Language
	{
		public const int LANGUAGE_SEARCH_FAIL=-1;
		public LanguageInfo LangInfo;
		public System.Collections.Generic.List<string>  strLabelList;

		public Language() 
		{
			LangInfo = new LanguageInfo();
			strLabelList = new System.Collections.Generic.List<string>(); 
		}

		/// <summary>
		/// Labels are appended without clearing, so a second Init call adds to the labels already
		/// there.
		/// </summary>
		public void Init(string[] strList, int LCID,  string Name, string DisplayName, string NativeName, string EnglishName)
		{ 
			LangInfo.LCID =LCID;
			LangInfo.strName=Name;
			LangInfo.strNativeName=NativeName;
			LangInfo.strDisplayName=DisplayName;
			LangInfo.strEnglishName=EnglishName;

			foreach (string str in strList) {
				strLabelList.Add(str);  
			}
		}

		public int Length()
        {
            return strLabelList.Count;
        }

		/// <summary>
		/// Linear scan with ordinal string equality that returns the index of the first match. For
		/// ["A","B"], "B" gives 1 and "C" gives -1; an empty list always gives -1.
		/// </summary>
		public int Search(string strSearch)
        {
			int iIndex = 0;

			foreach (string str in strLabelList) {
				if (str == strSearch)     // 定义内容是否相同
                { 
                    break;
                }

                iIndex++;
            }

            // When nothing matches, the loop leaves iIndex equal to Count, which marks the
            // failure.
            if (iIndex >= strLabelList.Count)
            {
                iIndex = LANGUAGE_SEARCH_FAIL;
            }
				
			return iIndex;
        }
	}
}
