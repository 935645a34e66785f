/*
 * Escapes user text before it is stored and restores it for display or editing. InString and
 * InMultiLine trim the text and escape quotes, angle brackets and bare ampersands through the
 * shared Encode helper; InMultiLine also turns line breaks into <br /> and cuts the result to a
 * length. OutString reverses that with HTML decoding. Its counting overload decodes, truncates and
 * then escapes again, so the limit counts visible characters. InStrUrl percent-encodes instead of
 * using entities, and EncryptPassWord hashes with MD5 through FormsAuthentication.
 */
using System;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Web.Security;

namespace HtmlTextFormat
{
    /// <summary>
    /// 文本输入输出格式化：存储前转义，显示/编辑前还原
    /// </summary>
    public static class TextFormat
    {
        // An '&' that already starts an entity is kept, so encoding twice changes nothing.
        private static readonly Regex Special = new Regex("&(?!#[0-9]+;|#[xX][0-9a-fA-F]+;|[a-zA-Z][a-zA-Z0-9]*;)|['\"<>]");

        /// <summary>
        /// With keepEntities true, only ampersands that do not begin a numeric or named entity are
        /// escaped, so "&amp;amp;" stays "&amp;amp;". With false, every ampersand first becomes
        /// &amp;amp;, and Special then sees those as entities and leaves them, so "&amp;amp;"
        /// becomes "&amp;amp;amp;".
        /// </summary>
        private static string Encode(string s, bool keepEntities)
        {
            if (!keepEntities) s = s.Replace("&", "&amp;");
            return Special.Replace(s, delegate(Match m)
            {
                switch (m.Value)
                {
                    case "'": return "&#39;";
                    case "\"": return "&quot;";
                    case "<": return "&lt;";
                    case ">": return "&gt;";
                    // Only the ampersand reaches this branch, since Special matches nothing else.
                    default: return "&amp;";
                }
            });
        }

        /// <summary>
        /// 单行文本：去掉首尾空白，转义 ' " &lt; &gt; &amp;，可放入SQL字符串、HTML和XML
        /// </summary>
        public static string InString(string s)
        {
            // Null gives an empty string rather than an exception; "  a<b  " becomes "a&lt;b".
            return s == null ? "" : Encode(s.Trim(), true);
        }

        /// <summary>
        /// 网址/邮件/路径：去掉首尾空白，把 ' " &lt; &gt; 和空白转成%XX
        /// </summary>
        public static string InStrUrl(string s)
        {
            if (s == null) return "";
            StringBuilder sb = new StringBuilder();
            foreach (char c in s.Trim())
            {
                // Each such character is written as the percent form of its UTF-8 bytes, so a
                // space gives %20 and the ideographic space U+3000 gives three escapes; ampersands
                // and percent signs pass through unchanged.
                if (c == '\'' || c == '"' || c == '<' || c == '>' || char.IsWhiteSpace(c))
                    foreach (byte b in Encoding.UTF8.GetBytes(c.ToString())) sb.Append("%" + b.ToString("X2"));
                else
                    sb.Append(c);
            }
            return sb.ToString();
        }

        public static string InMultiLine(string s)
        {
            return InMultiLine(s, int.MaxValue, true);
        }

        public static string InMultiLine(string s, int MaxLength)
        {
            return InMultiLine(s, MaxLength, true);
        }

        public static string InMultiLine(string s, bool LineBreak)
        {
            return InMultiLine(s, int.MaxValue, LineBreak);
        }

        /// <summary>
        /// 多行文本：同InString转义，换行转成&lt;br /&gt;（LineBreak为false时保留\n），结果不超过MaxLength个字符
        /// </summary>
        public static string InMultiLine(string s, int MaxLength, bool LineBreak)
        {
            if (s == null) return "";
            // Line endings are unified after escaping, so CRLF and a lone CR both become one \n,
            // and the <br /> added next is never escaped itself.
            s = Encode(s.Trim(), true).Replace("\r\n", "\n").Replace('\r', '\n');
            if (LineBreak) s = s.Replace("\n", "<br />");
            // Length is measured on the escaped text, so entities and each <br /> count toward
            // MaxLength.
            if (s.Length <= MaxLength) return s;
            s = s.Substring(0, MaxLength);
            // an entity or <br /> cut in half is dropped whole
            int i = s.LastIndexOfAny(new char[] { '&', '<' });
            // If the last & or < has no later ; or >, the cut split that token: "a&lt;b" cut to 4
            // gives "a&lt", and then just "a".
            if (i >= 0 && s.IndexOfAny(new char[] { ';', '>' }, i) < 0) s = s.Substring(0, i);
            return s;
        }

        /// <summary>
        /// 还原InString/InMultiLine的结果：&lt;br /&gt;转回换行，实体转回字符
        /// </summary>
        public static string OutString(string s)
        {
            // <br /> is replaced before decoding, so text typed as a literal "<br />" (stored as
            // &lt;br /&gt;) comes back as written and not as a line break.
            return s == null ? "" : WebUtility.HtmlDecode(s.Replace("<br />", "\n"));
        }

        /// <summary>
        /// 显示用：还原后截取Count个字符，Ellipsis为true时截断处加"..."，再转义
        /// </summary>
        public static string OutString(string s, int Count, bool Ellipsis)
        {
            s = OutString(s);
            // Truncation counts decoded characters, and the ellipsis is added after them: Count 5
            // on "abcdefg" gives "abcde...".
            if (s.Length > Count) s = s.Substring(0, Count) + (Ellipsis ? "..." : "");
            // Escaping with keepEntities false escapes every ampersand, so text that decoded to
            // "&amp;" is shown as written rather than as "&".
            return Encode(s, false);
        }

        /// <summary>
        /// 密码加密：MD5，32位大写十六进制
        /// </summary>
        public static string EncryptPassWord(string s)
        {
            // Null gives an empty string instead of a hash.
            return s == null ? "" : FormsAuthentication.HashPasswordForStoringInConfigFile(s, "md5");
        }
    }
}
