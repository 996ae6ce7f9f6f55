/*
 * Turns blog text into HTML and applies text utilities: literal-to-regex escaping, byte-length
 * measuring, configured word filtering, keyword highlighting, and closing or cutting HTML. lbsUBB
 * is the entry point for UBB text: it converts newlines, then calls BasicUBB and SmilesToHTML as
 * its flag string says. BasicUBB rewrites one tag kind after another in a fixed sequence. It
 * routes addresses through UbbUrl and HtmlText and attribute text through EncodeUbbText.
 * WordFilter reads its rules from WordFilterData and uses stringToRegExp for rules that are not
 * regular expressions. CutHtml relies on CloseHTML to rebalance tags after cutting.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Text.RegularExpressions;

namespace WELLEVAN.Text
{
    public class LBSTextHelper
    {
        /// <summary>
        /// 将含有正则表达式的字符串转为不含正则表达式的字符串 
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string stringToRegExp(string str)
        {
            // A null input comes back as an empty string rather than null.
            if (string.IsNullOrEmpty(str)) str = "";
            else
            {
                // Backslashes are escaped first; if this ran later it would double the backslashes
                // just put in front of other metacharacters, so "a.b" would end as a\\.b instead
                // of a\.b.
                str = new Regex(@"\\", RegexOptions.IgnoreCase).Replace(str, @"\\");
                str = new Regex(@"\^", RegexOptions.IgnoreCase).Replace(str, @"\^");
                // In a .NET replacement string $$ stands for one literal dollar, so each $ is
                // written as \$.
                str = new Regex(@"\$", RegexOptions.IgnoreCase).Replace(str, @"\$$");
                str = new Regex(@"\*", RegexOptions.IgnoreCase).Replace(str, @"\*");
                str = new Regex(@"\?", RegexOptions.IgnoreCase).Replace(str, @"\?");
                str = new Regex(@"\+", RegexOptions.IgnoreCase).Replace(str, @"\+");
                str = new Regex(@"\.", RegexOptions.IgnoreCase).Replace(str, @"\.");
                str = new Regex(@"\|", RegexOptions.IgnoreCase).Replace(str, @"\|");
                str = new Regex(@"\[", RegexOptions.IgnoreCase).Replace(str, @"\[");
                str = new Regex(@"\]", RegexOptions.IgnoreCase).Replace(str, @"\]");
                str = new Regex(@"\(", RegexOptions.IgnoreCase).Replace(str, @"\(");
                str = new Regex(@"\)", RegexOptions.IgnoreCase).Replace(str, @"\)");
                str = new Regex(@"\{", RegexOptions.IgnoreCase).Replace(str, @"\{");
                str = new Regex(@"\}", RegexOptions.IgnoreCase).Replace(str, @"\}");
                return str;
            }
            return str;
        }

        /// <summary>
        /// 计算字符串长度
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static int StrLength(string str)
        {
            if (string.IsNullOrEmpty(str)) return 0;
            // Counts bytes in the platform default encoding rather than characters, so a character
            // that encodes to two bytes adds two.
            return Encoding.Default.GetBytes(str).Length;
        }

        /// <summary>
        /// Rules are applied in list order: replace-mode rules rewrite the text, and block-mode
        /// rules only test it. If a block rule matches, MathchResult turns false and the loop stops
        /// at once, so later rules, replacements included, are skipped and the text is returned as
        /// rewritten so far.
        /// </summary>
        public static string WordFilter(string str, out bool MathchResult)
        {
            MathchResult = true;
            // Null or empty input gives an empty string with MathchResult still true.
            if (str == null || str == "") return "";
            //屏蔽词小于3个字符时，不进行屏蔽词判断。
            if (StrLength(str) >= 3)
            {
                // Text under 3 bytes by StrLength skips all rules, so a single character that
                // encodes to two bytes is returned unchanged.
                List<WELLEVAN.Entity.WordFilter> _listWordfilter = WELLEVAN.Data.Business.WordFilterData.WordFilter;
                for (int i = 0; i < _listWordfilter.Count; i++)
                {
                    var _wordfilter = _listWordfilter[i];

                    string _wordfiltertext = _wordfilter.Text.ToString();
                    // Rules with empty text are skipped, since an empty pattern would match at
                    // every position.
                    if (_wordfiltertext != "")
                    {
                        // Rules not flagged as regular expressions are escaped so their text
                        // matches literally; case is ignored either way.
                        string _wordfiltertext_regexp = _wordfilter.RegExp ? _wordfiltertext : LBSTextHelper.stringToRegExp(_wordfiltertext);
                        Regex r = new Regex(_wordfiltertext_regexp, RegexOptions.IgnoreCase);
                        // Mode converted to true means every occurrence is replaced with the
                        // rule's Replace text; otherwise the rule only blocks.
                        if (Convert.ToBoolean(_wordfilter.Mode))//屏蔽词替换
                        {
                            str = r.Replace(str, _wordfilter.Replace);
                        }
                        else
                        {
                            Match m = r.Match(str);
                            MathchResult = !m.Success;
                            if (!MathchResult) break;
                        }
                    }
                }
            }
            return str;
        }

        /// <summary>
        /// 高亮显示搜索结果
        /// </summary>
        /// <param name="sContent"></param>
        /// <param name="Keywords"></param>
        /// <returns></returns>
        public static string HighLight(string sContent, string[] Keywords)
        {
            if (Keywords != null && Keywords.Length > 0)
            {

                for (int i = 0; i < Keywords.Length; i++)
                {
                    // Null or empty Keywords leaves the content as given. Otherwise each keyword
                    // in turn is replaced by plain, case-sensitive string replacement on the
                    // already updated text, so "a cat" with keyword "cat" becomes a <span
                    // class="highlight">cat</span>.
                    sContent = sContent.Replace(Keywords[i], "<span class=\"highlight\">" + Keywords[i] + "</span>");
                }
            }

            return sContent;
        }

        /// <summary>
        /// 将多余未闭合的HTML标签进行封闭
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string CloseHTML(string str)
        {
            if (str == null)
                return "";
            // Only these tag names are balanced; any other tag left open is not touched.
            string[] tags = { "p", "div", "span", "td", "th", "tr", "table", "li","ol" ,"ul","font","b","strong",
                "u","i","em","a","h1","h2","h3","h4","h5","h6"
                         ,"label","input","option","select","textarea","pre","button","iframe"
                         ,"object","form","script","style"};
            for (int i = 0; i < tags.Length; i++)
            {
                int opened = 0;
                int closed = 0;
                // Opening tags are counted as "<name" followed by anything up to '>', and closing
                // tags as the exact "</name>", both ignoring case.
                Regex reg = new Regex("<" + tags[i] + "[^>]*>", RegexOptions.IgnoreCase);
                opened = reg.Matches(str).Count;
                reg = new Regex("</" + tags[i] + ">", RegexOptions.IgnoreCase);
                closed = reg.Matches(str).Count;

                // Missing closers are appended at the end, grouped by tag in the order of the list
                // above rather than nesting order. "<div><span>x" becomes
                // "<div><span>x</div></span>". When closers equal or outnumber openers, nothing is
                // added.
                for (int j = 0; j < opened - closed; j++)
                {
                    str += "</" + tags[i] + ">";
                }
            }
            return str;
        }

        /// <summary>
        /// 截取带有HTML格式的字符串
        /// </summary>
        /// <param name="str"></param>
        /// <param name="iLength"></param>
        /// <returns></returns>
        public static string CutHtml(string str, int iLength)
        {
            // iLength counts characters, markup included. Text no longer than iLength is returned
            // untouched, with no ellipsis and no closing tags.
            if (str.Length > iLength)
            {
                str = str.Substring(0, iLength);

                //过滤掉多余的HTML代码
                if (str.LastIndexOf("<") > str.LastIndexOf(">"))
                {
                    // A '<' after the last '>' means the cut split a tag, so the partial tag is
                    // dropped. "<b>hello</b>" cut to 9 gives "<b>hello<", which is trimmed to
                    // "<b>hello". Then "..." and CloseHTML make "<b>hello...</b>".
                    str = str.Substring(0, str.LastIndexOf("<"));
                }

                //封闭HTML代码
                str = CloseHTML(str + "...");
            }
            return str;
        }

        #region UBB与表情

        /// <summary>
        /// 解析整段文字中的UBB代码
        /// </summary>
        /// <param name="str"></param>
        /// <param name="strFlags">
        /// 焦点部分中的数据定义：
        /// 第一位：basicUBB；
        /// 第五位：表情处理；
        /// </param>
        /// <returns></returns>
        public static string lbsUBB(string str, string strFlags)
        {

            // The flag "html" returns the text unchanged. Any other value must have at least six
            // characters, since each of the first six is read by position, or Substring throws
            // ArgumentOutOfRangeException.
            if (strFlags != "html")
            {

                //分解
                string Flags1 = strFlags.Substring(0, 1);//lbsCode
                string Flags2 = strFlags.Substring(1, 1);
                string Flags3 = strFlags.Substring(2, 1);
                string Flags4 = strFlags.Substring(3, 1);
                string Flags5 = strFlags.Substring(4, 1);
                string Flags6 = strFlags.Substring(5, 1);

                // Each \n becomes <br/> (a preceding \r stays) before any UBB tag is parsed.
                str = Regex.Replace(str, "\\n", "<br/>");
                str = Regex.Replace(str, "/\\&amp;nbsp;/ig", "&nbsp;");


                if (Flags6 == "1")
                {
                }
                if (Flags2 == "1")
                {
                }
                // A '1' in the first position runs BasicUBB, and a '1' in the fifth then swaps in
                // smiley images on the already converted HTML; "100010" does both.
                if (Flags1 == "1")
                {
                    //解析UBB代码
                    str = BasicUBB(str);
                }
                //解析表情代码
                if (Flags5 == "1")
                {
                    str = LBSTextHelper.SmilesToHTML(str);
                }

            }
            return str;
        }

        /// <summary>
        /// 将文本中的表情标识符换为相应的图片
        /// </summary>
        /// <param name="content"></param>
        /// <returns></returns>
        public static string SmilesToHTML(string content)
        {
            List<WELLEVAN.Entity.Smile> _smiles = WELLEVAN.Data.Business.SmileData.GetSmile();

            string _smileFormat = "<img src=\"{0}/{1}\" border=\"0\" alt=\"{2}\" />";
            // SmiliePath may end with or without '/'. A trailing one is removed so the format's
            // own '/' leaves one separator: "/img/smile/" with "a.gif" gives "/img/smile/a.gif".
            string _url = BlogInfo.Instance().SmiliePath;
            //将URL尾部的/去除
            if (_url.EndsWith("/")) _url = _url.Substring(0, _url.Length - 1);

            foreach (var item in _smiles)
            {
                // Each smiley code is replaced everywhere in the text, smiley by smiley in list
                // order, with its image and the code itself as alt text.
                content = content.Replace(item.Code, string.Format(_smileFormat, _url, item.Image, item.Code));
            }

            return content;
        }

        #endregion

        /// <summary>
        /// 解析基础UBB文本
        /// </summary>
        /// <param name="detail"></param>
        /// <returns></returns>
        public static string BasicUBB(string detail)
        {
            //url
            Regex re = new Regex("(\\[url\\])([ \\S\\t]*?)(\\[\\/url\\])", RegexOptions.IgnoreCase);
            // NextMatch keeps scanning the text as it was before this loop. Each hit is swapped
            // into detail by plain string replacement, which also rewrites identical copies
            // elsewhere. [ \S\t] allows spaces and tabs but not line breaks, so the tag content
            // must stay on one line.
            Match ma = re.Match(detail);

            while (ma.Success)
            {
                // The address passes through UbbUrl and HtmlText for the href, while the visible
                // text is decoded and re-encoded by EncodeUbbText.
                detail = detail.Replace(ma.Groups[0].ToString(), "<A href=\"" + HtmlText(UbbUrl(ma.Groups[2].ToString())) + "\" target=\"_blank\">" + EncodeUbbText(ma.Groups[2].ToString()) + "</A>");
                ma = ma.NextMatch();
            }


            // This second pass accepts any text without ']', line breaks included, so it converts
            // [URL] pairs the first pass left. As the only group, x is also group 1.
            detail = Regex.Replace(detail, @"\[URL\](?<x>[^\]]*)\[\/URL\]", m => "<a href=\"" + HtmlText(UbbUrl(m.Groups[1].Value)) + "\" target=_blank>" + EncodeUbbText(m.Groups[1].Value) + "</a>", RegexOptions.IgnoreCase);


            //center
            detail = Regex.Replace(detail, @"\[center\](?<x>[^\]]*)\[\/center\]", "<div align=center>$1</div>", RegexOptions.IgnoreCase);

            //Color

            re = new Regex("(\\[color=([\\S]+)\\])([ \\S\\t]*?)(\\[\\/color\\])", RegexOptions.IgnoreCase);
            // The colour value is encoded for the attribute, but the inner text goes in as it is,
            // keeping markup that earlier passes produced inside it.
            ma = re.Match(detail);


            while (ma.Success)
            {
                detail = detail.Replace(ma.Groups[0].ToString(), "<FONT COLOR=\"" + EncodeUbbText(ma.Groups[2].ToString()) + "\">" + ma.Groups[3].ToString() + "</FONT>");
                ma = ma.NextMatch();
            }

            //FontSize

            re = new Regex(@"(\[size=([1-7])\])([ \S\t]*?)(\[\/size\])", RegexOptions.IgnoreCase);
            // Only sizes 1 to 7 match; [size=8] stays as literal text.
            ma = re.Match(detail);

            while (ma.Success)
            {
                detail = detail.Replace(ma.Groups[0].ToString(), "<FONT SIZE=" + ma.Groups[2].ToString() + ">" + ma.Groups[3].ToString() + "</FONT>");
                ma = ma.NextMatch();
            }

            //Bold

            re = new Regex(@"(\[b\])([ \S\t]*?)(\[\/b\])", RegexOptions.IgnoreCase);
            ma = re.Match(detail);

            while (ma.Success)
            {
                detail = detail.Replace(ma.Groups[0].ToString(), "<B>" + ma.Groups[2].ToString() + "</B>");
                ma = ma.NextMatch();
            }

            // Catches [b] pairs the lazy pass missed because their content crosses a line break;
            // $1 refers to x, numbered 1 as the only group.
            detail = Regex.Replace(detail, @"\[b\](?<x>[^\]]*)\[/b\]", "<b>$1</b>", RegexOptions.IgnoreCase);

            //Italic
            re = new Regex(@"(\[i\])([ \S\t]*?)(\[\/i\])", RegexOptions.IgnoreCase);
            ma = re.Match(detail);

            while (ma.Success)
            {
                detail = detail.Replace(ma.Groups[0].ToString(), "<I>" + ma.Groups[2].ToString() + "</I>");
                ma = ma.NextMatch();
            }

            // Same second pass as for bold; underline and strikethrough below use the same
            // two-step pattern.
            detail = Regex.Replace(detail, @"\[i\](?<x>[^\]]*)\[/i\]", "<i>$1</i>", RegexOptions.IgnoreCase);
            //Underline

            re = new Regex(@"(\[U\])([ \S\t]*?)(\[\/U\])", RegexOptions.IgnoreCase);
            ma = re.Match(detail);

            while (ma.Success)
            {
                detail = detail.Replace(ma.Groups[0].ToString(), "<U>" + ma.Groups[2].ToString() + "</U>");
                ma = ma.NextMatch();
            }
            detail = Regex.Replace(detail, @"\[u\](?<x>[^\]]*)\[/u\]", "<u>$1</u>", RegexOptions.IgnoreCase);
            //Strikethrough

            re = new Regex(@"(\[S\])([ \S\t]*?)(\[\/S\])", RegexOptions.IgnoreCase);
            ma = re.Match(detail);

            while (ma.Success)
            {
                detail = detail.Replace(ma.Groups[0].ToString(), "<s>" + ma.Groups[2].ToString() + "</s>");
                ma = ma.NextMatch();
            }

            detail = Regex.Replace(detail, @"\[s\](?<x>[^\]]*)\[/s\]", "<s>$1</s>", RegexOptions.IgnoreCase);
            //Superscript

            re = new Regex(@"(\[sup\])([ \S\t]*?)(\[\/sup\])", RegexOptions.IgnoreCase);
            ma = re.Match(detail);

            while (ma.Success)
            {
                detail = detail.Replace(ma.Groups[0].ToString(), "<SUP>" + ma.Groups[2].ToString() + "</SUP>");
                ma = ma.NextMatch();
            }

            //Subscript

            re = new Regex(@"(\[sub\])([ \S\t]*?)(\[\/sub\])", RegexOptions.IgnoreCase);
            ma = re.Match(detail);

            while (ma.Success)
            {
                detail = detail.Replace(ma.Groups[0].ToString(), "<sub>" + ma.Groups[2].ToString() + "</sub>");
                ma = ma.NextMatch();
            }

            //List Unordered

            re = new Regex(@"(\[list(=(A|a|I|i| ))?\]([ \S\t]*)\r\n)((\[\*\]([ \S\t]*\r\n))*?)(\[\/list\])", RegexOptions.IgnoreCase);
            // Group 3 is the list type letter, empty when no '=' is given. Group 4 is the heading
            // text after ']' on the opening line. Group 5 is the block of "[*]item" lines, each
            // ending in \r\n. "[list=A]Fruits\r\n[*]apple\r\n[/list]" becomes <UL
            // TYPE="A"><B>Fruits</B><LI>apple\r\n</UL>.
            ma = re.Match(detail);

            while (ma.Success)
            {
                string listItems = ma.Groups[5].ToString();
                Regex reChild = new Regex(@"\[\*\]([ \S\t]*\r\n?)", RegexOptions.IgnoreCase);
                Match maChild = reChild.Match(listItems);

                while (maChild.Success)
                {
                    // Each item marker becomes <LI> with no closing tag, and the item's line
                    // ending is kept.
                    listItems = listItems.Replace(maChild.Groups[0].ToString(), "<LI>" + maChild.Groups[1]);
                    maChild = maChild.NextMatch();
                }
                detail = detail.Replace(ma.Groups[0].ToString(), "<UL TYPE=\"" + ma.Groups[3].ToString() + "\"><B>" + ma.Groups[4].ToString() + "</B>" + listItems + "</UL>");
                ma = ma.NextMatch();
            }

            //Quote
            re = new Regex(@"(\[quote=([\S]+)\])([ \S\t]*?)(\[\/quote\])", RegexOptions.IgnoreCase);
            // The quoted name in group 2 is encoded; the quoted body in group 3 is inserted as it
            // is, with any HTML made by earlier passes.
            ma = re.Match(detail);

            while (ma.Success)
            {
                detail = detail.Replace(ma.Groups[0].ToString(), string.Format("<div class=\"quote\"><div class=\"quote-title\">引用至 <u>{0}</u></div><div class=\"quote-content\">{1}</div></div>",
                    EncodeUbbText(ma.Groups[2].ToString()),
                    ma.Groups[3].ToString()));
                ma = ma.NextMatch();
            }

            //贴入文件
            re = new Regex(@"(\[file=([\S]+)\])([ \S\t]*?)(\[\/file\])", RegexOptions.IgnoreCase);
            ma = re.Match(detail);

            while (ma.Success)
            {
                // Only the address in group 2 is used, for both href and title; the text between
                // the tags is dropped for a fixed icon and label.
                detail = detail.Replace(ma.Groups[0].ToString(), string.Format("<a href=\"{0}\" title=\"{0}\" target=\"_blank\"><img src=\"/styles/default/images/icon_file.gif\" border=\"0\" />点击下载</a>",
                    HtmlText(UbbUrl(ma.Groups[2].ToString()))));

                ma = ma.NextMatch();
            }
            //贴入媒体
            re = new Regex(@"\[swf\](?<x>[^\]]*)\[\/swf\]", RegexOptions.IgnoreCase);
            ma = re.Match(detail);

            while (ma.Success)
            {
                StringBuilder _sb = new StringBuilder();
                _sb.Append("<div class=\"ubb-obj-div\">");
                // A fresh GUID per match gives the hidden input, the link call and the target div
                // ids that do not clash when several media tags share a page.
                var _id = Guid.NewGuid();

                _sb.AppendFormat("<input id=\"bShow{0}\" type=\"hidden\" value=\"-1\"/>", _id);
                // The address is escaped for a single-quoted JavaScript string, backslashes first
                // so the added ones are not doubled. Line breaks are dropped, and % becomes %25
                // because a javascript: URL is percent-decoded before it runs. The result is then
                // HTML-encoded for the href.
                string _swfUrl = UbbUrl(ma.Groups[1].ToString()).Replace("\\", "\\\\").Replace("'", "\\'").Replace("\r", "").Replace("\n", "").Replace("%", "%25");
                _sb.AppendFormat("<a href=\"javascript:ubbShowObj('swf','{0}','{1}','400','300');\">", _id, HtmlText(_swfUrl));
                _sb.Append("<img alt=\"Media\" src=\"/styles/default/images/icon_media.gif\"/><b>点此显示/隐藏媒体</b></a>");
                _sb.AppendFormat("<div id=\"{0}\"></div>", _id);
                _sb.Append("</div>");

                detail = detail.Replace(ma.Groups[0].ToString(), _sb.ToString());

                ma = ma.NextMatch();
            }

            //Image

            detail = Regex.Replace(detail, @"\[IMG\](?<x>[^\]]*)\[\/IMG\]", m => "<IMG SRC=\"" + HtmlText(UbbUrl(m.Groups[1].Value)) + "\" border=0>", RegexOptions.IgnoreCase);

            return detail;
        }

        private static string HtmlText(string value)
        {
            // Null becomes an empty string; apostrophes are written as &#39; so the result fits
            // single- as well as double-quoted attributes.
            return HttpUtility.HtmlEncode(value ?? string.Empty).Replace("'", "&#39;");
        }

        private static string EncodeUbbText(string value)
        {
            // Decoding before encoding keeps existing entities from being encoded twice: "&amp;"
            // decodes to "&" and comes back as "&amp;", not "&amp;amp;".
            return HtmlText(HttpUtility.HtmlDecode(value ?? string.Empty));
        }

        /// <summary>
        /// Returns "#" when the scheme is javascript, vbscript or data, and otherwise the
        /// entity-decoded address with its spacing intact.
        /// </summary>
        private static string UbbUrl(string url)
        {
            string value = HttpUtility.HtmlDecode(url ?? string.Empty);
            // The scheme check works on a copy with control characters and spaces removed, so "
            // Java Script:x" is read as "JavaScript:x" and lower-cased to javascript.
            string compact = Regex.Replace(value, @"[\x00-\x20]+", string.Empty);
            int colon = compact.IndexOf(':');
            // A colon ends a scheme only if it is not first and no '/', '?' or '#' comes before
            // it, so a relative path like "/a:b" is returned unchanged.
            if (colon > 0 && compact.IndexOfAny(new char[] { '/', '?', '#' }, 0, colon) < 0)
            {
                string scheme = compact.Substring(0, colon).ToLowerInvariant();
                if (scheme == "javascript" || scheme == "vbscript" || scheme == "data") return "#";
            }
            return value;
        }

        /// <summary>
        /// 解析引用标签
        /// 创建日期：2009-12-23
        /// </summary>
        /// <param name="str"></param>
        /// <param name="baseURL"></param>
        /// <returns></returns>
        public static string formatQuote(string str, string baseURL)
        {
            return string.Empty;
        }

        /// <summary>
        /// 解析代码标签
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string formatCode(string str)
        {
            return string.Empty;
        }
    }
}
