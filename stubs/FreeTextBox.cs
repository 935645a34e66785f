// Stand-in for the FreeTextBox rich-text editor control (FreeTextBoxControls, FreeTextBox.dll),
// written from the site's callers: a plain <textarea> holding the HTML, with the members the
// pages use and the client-script contract their inline scripts call
// (FTB_CopyHtmlToHidden, <ClientID>_editor, <ClientID>_HtmlMode).
using System;
using System.Collections.Specialized;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace FreeTextBoxControls
{
	public enum AutoConfigure
	{
		Minimal,
		Simple,
		BasicPaste,
		MediumMinus,
		Media,
		MediaPlayer,
		EnableAll
	}

	[ValidationProperty("Text")]
	public class FreeTextBox : WebControl, IPostBackDataHandler
	{
		public string Text
		{
			get { return ViewState["Text"] as string ?? ""; }
			set { ViewState["Text"] = value; }
		}

		// Pages set it only when not posting back, and some turn view state off: it stays on by default.
		public bool ConvertMedia { get; set; } = true;

		// Toolbar settings of the editor; the text area has no toolbar and no separate HTML view.
		public bool AllowHtmlMode { get; set; } = true;
		public AutoConfigure AutoConfigure { get; set; }

		// The HTML for storing: media placeholder images back to the calls of JScript/Media.js
		// (as TextConvert.InputText does), then quotes doubled for the SQL literal it goes into.
		public string InDataBaseText
		{
			get
			{
				string input = Text;
				if (ConvertMedia)
				{
					input = Regex.Replace(input, "<IMG height=(\\d*) alt=(\"?)\\[Flash=(\\S*)\\](\"?) src=(\\S*) width=(\\d*)>", "<script language=\"JavaScript\" type=\"text/javascript\">Flash('$3',$6,$1)</script>", RegexOptions.IgnoreCase);
					input = Regex.Replace(input, "<IMG height=(\\d*) alt=(\"?)\\[WMV=(\\S*)\\](\"?) src=(\\S*) width=(\\d*)>", "<script language=\"JavaScript\" type=\"text/javascript\">Wmv('$3',$6,$1)</script>", RegexOptions.IgnoreCase);
					input = Regex.Replace(input, "<IMG (\\S*)( ?)alt=(\"?)\\[WMA=(\\S*)\\](\"?) src=(\\S*)( ?)(\\S*)>", "<script language=\"JavaScript\" type=\"text/javascript\">Wma('$4')</script>", RegexOptions.IgnoreCase);
					input = Regex.Replace(input, "<IMG height=(\\d*) alt=(\"?)\\[RM=(\\S*)\\](\"?) src=(\\S*) width=(\\d*)>", "<script language=\"JavaScript\" type=\"text/javascript\">Rm('$3',$6,$1)</script>", RegexOptions.IgnoreCase);
					input = Regex.Replace(input, "<IMG (\\S*)( ?)alt=(\"?)\\[RA=(\\S*)\\](\"?) src=(\\S*)( ?)(\\S*)>", "<script language=\"JavaScript\" type=\"text/javascript\">Ra('$4')</script>", RegexOptions.IgnoreCase);
				}
				return input.Replace("'", "''");
			}
		}

		protected override HtmlTextWriterTag TagKey
		{
			get { return HtmlTextWriterTag.Textarea; }
		}

		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
			Page.ClientScript.RegisterClientScriptBlock(typeof(FreeTextBox), "FTB_CopyHtmlToHidden",
				"function FTB_CopyHtmlToHidden(editor, hidden, htmlMode) {\r\n" +
				"\thidden.value = editor.document.body.innerHTML;\r\n}\r\n", true);
			Page.ClientScript.RegisterClientScriptBlock(typeof(FreeTextBox), ClientID,
				"var " + ClientID + "_HtmlMode = false;\r\n" +
				"var " + ClientID + "_editor = { document: { body: {\r\n" +
				"\tget innerHTML() { return document.getElementById('" + ClientID + "').value; },\r\n" +
				"\tset innerHTML(html) { document.getElementById('" + ClientID + "').value = html; }\r\n} } };\r\n", true);
		}

		protected override void AddAttributesToRender(HtmlTextWriter writer)
		{
			writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
			writer.AddAttribute(HtmlTextWriterAttribute.Rows, "20");
			writer.AddAttribute(HtmlTextWriterAttribute.Cols, "80");
			base.AddAttributesToRender(writer);
		}

		protected override void RenderContents(HtmlTextWriter writer)
		{
			// A text area drops the first line break after its tag.
			HttpUtility.HtmlEncode(Environment.NewLine + Text, writer);
		}

		public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			string posted = postCollection[postDataKey];
			if (posted == null || posted == Text)
			{
				return false;
			}
			Text = posted;
			return true;
		}

		public void RaisePostDataChangedEvent()
		{
		}
	}
}
