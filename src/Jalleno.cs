/*
 * Pulls article content out of a page's HTML and supplies the HTML, file, FTP, SQLite and text
 * helpers that this work uses. A caller puts the page markup in xStory.DOM and calls api with a
 * site name or an XPath. api runs the matching get method by reflection, or runs getStoryByXPath
 * when it is given a path. Each get method fills body, title, image, caption, keywords and
 * category through _HTML's XPath wrappers and _TEXT's regex wrappers. api's finally block then
 * normalizes the body and puts an image header in front of it. _SQLite keeps one connection, and
 * each of its calls opens it and, except where noted, closes it again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Windows.Forms;
using System.Net;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Management;
using HtmlAgilityPack;
using mshtml;
using HtmlDocument = HtmlAgilityPack.HtmlDocument;

namespace FacebookPoster
{
    /// <summary>
    /// Holds no state of its own; all of the work is in its nested public classes, which are
    /// reached through qualified names such as Jalleno._TEXT.
    /// </summary>
    class Jalleno
    {
        public Jalleno()
        {
        }

        /// <summary>
        /// One scraped story: DOM is the input page markup, and the get methods write the other
        /// string properties from it. api's post-processing then rewrites body.
        /// </summary>
        public class xStory
        {
            public string body { get; set; }
            public string image { get; set; }
            public string caption { get; set; }
            public string keywords { get; set; }
            public string storyLink { get; set; }
            public string baseURL { get; set; }
            public string title { get; set; }
            public string category { get; set; }
            public string DOM { get; set; }
            public string BrowserDOM { get; set; }
            public string URL { get; set; }

            /// <summary>
            /// Sets every string property except URL to empty so that the Length checks, Trim calls
            /// and concatenations in the get methods and in api start on non-null values.
            /// </summary>
            public xStory()
            {
                title = string.Empty;
                body = string.Empty;
                image = string.Empty;
                caption = string.Empty;
                keywords = string.Empty;
                category = string.Empty;
                DOM = string.Empty;
                BrowserDOM = string.Empty;
                storyLink = string.Empty;
                baseURL = string.Empty;
            }

            /// <summary>
            /// A name containing "/" is treated as an XPath; any other name selects a method, so
            /// "CNN" runs getCNN. Any exception from the dispatch or the get method is swallowed,
            /// which keeps whatever fields were set before the failure, and the finally block still
            /// post-processes body.
            /// </summary>
            public void api(string methodName)
            {
                try
                {
                    if (methodName.Contains("/"))
                    {
                        getStoryByXPath(methodName);
                    }
                    else
                    {
                        // Looks up a public instance method called "get" plus the name, with no
                        // arguments and a case-sensitive match, so "cnn" does not find getCNN; a
                        // missing method throws and is absorbed by the empty catch.
                        GetType().InvokeMember("get" + methodName,System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.InvokeMethod,
                        null, this, null);
                    }
                }
                catch
                {
                }
                finally
                {
                    // Turns each link into bold text and drops its target, so <a href="x">Read</a>
                    // becomes <strong>Read</strong>; regReplace ignores case and lets . cross
                    // newlines, so links that span lines also match.
                    body = _TEXT.regReplace(@"<a\s[^>]*>(.*?)</a>", "<strong>$1</strong>", body);
                    // Strips all attributes from opening p, span and div tags, so <p class="a"
                    // id="b"> becomes <p>; tags that have no attribute are left as they are.
                    body = _TEXT.regReplace(@"(<(?:p|span|div)) [^>]+>", "$1>", body);
                    // The header is built only when an image was found, and after the attribute
                    // strip so that its src survives; image "a.jpg" with caption "Cap" puts <img
                    // src="a.jpg" /><p><em>Cap</em></p><hr /> in front of the body.
                    if (image.Length > 0)
                    {
                        string header = "<img src=\"" + image + "\" />";
                        if (caption.Length > 0)
                        {
                            header += "<p><em>" + caption + "</em></p>";
                        }
                        header += "<hr />";
                        body = header+body;
                    }
                }

            }
            public void getYahoo()
            {
                // The three-argument XpathGetElement returns the trimmed inner HTML of the first
                // match, or empty when nothing matches.
                body = _HTML.XpathGetElement(DOM, "//div[@class='yn-story-content']",true).Trim();
                title = _HTML.XpathGetElement(DOM, "//*[@id='yn-title']",true);
                keywords = _TEXT.Keywordize(body);
                string image_html = _HTML.XpathGetElement(DOM, "//div[@id='yn-story-main-media']");
                if (!_TEXT.IsNullOrEmpty(image_html))
                {
                    string img_element = _HTML.XpathGetElement(image_html, "//img");
                    // regMatch is case-sensitive and the lazy .*? stops at the first ".jpg", so
                    // the first plain-http JPEG URL in the img tag is taken; with no match,
                    // Groups[1].Value is empty.
                    Match m2 = _TEXT.regMatch(@"(http://.*?\.jpg)", img_element);
                    image = m2.Groups[1].Value;
                    // Attrib returns the first alt value in the element text, or empty.
                    caption = _HTML.Attrib(img_element,"alt");
                }
            }

            public void getEzineArticles()
            {
                body = _HTML.XpathGetElement(DOM, "//*[@id='body']");
            }

            public void getArticleBase()
            {
                body = _HTML.XpathGetElement(DOM, "//*[@class='KonaBody']");
            }
            public void getSquidoo()
            {
                // The XPath union collects intro, text, picture and video modules;
                // XpathGetElementMulti joins their outer HTML with no separator, and returns empty
                // when none match.
                body = _HTML.XpathGetElementMulti(DOM, "//div[@class='module lens_intro']|//div[@class='module textmodule']|//div[@class='module picture_big']|//div[@class='module youtube']");
            }
            public void geteHow()
            {
                // The intro and article blocks are gathered first, and the removals below work on
                // that fragment, not on the whole page.
                string html = _HTML.XpathGetElementMulti(DOM, "//div[@class='article FLC']|//div[@class='intro FLC']");
                // XpathRemoveNodes removes by string replacement of each selected node's markup,
                // so identical markup anywhere in the fragment is removed as well.
                html = _HTML.XpathRemoveNodes(html, "//h1[1]|//script|/div/div/div|//li[contains(@id,'jsArticleStep')]/div[1]");
                // Removes only the first node that //div[1] selects in the re-parsed fragment.
                html = _HTML.XpathRemoveSingleNode(html, "//div[1]");
                body = html;
            }
            public void getTheGuardian()
            {
                title = _HTML.XpathGetElement(DOM, "//div[@id='main-article-info']/h1[1]", true);
                body = _HTML.XpathGetElementMulti(DOM, "//*[@id='article-wrapper']/p");
                // Attrib searches the whole outer HTML of the first figure image for src and
                // returns empty when there is none.
                image = _HTML.Attrib(_HTML.XpathGetElement(DOM, "//figure/img"), "src");
                caption = _HTML.XpathGetElement(DOM, "//figcaption",true);
            }
            /// <summary>
            /// Handles two page layouts: when story paragraphs are found, the image and category
            /// come from the story markup and the meta tags; otherwise the blog layout selectors
            /// are used. The shared clean-up at the end applies to both.
            /// </summary>
            public void getCNN()
            {
                
                body = _HTML.XpathGetElementMulti(DOM, "//*[@class='cnn_strycntntlft']/p");
                title = _HTML.Attrib(_HTML.XpathGetElement(DOM, "//meta[@name='fb_title']"), "content");
                if (body.Length > 0)
                {
                    // A captioned large image is preferred; the fallback passes the content div's
                    // whole outer HTML to Attrib, which returns the first src and alt anywhere
                    // inside it.
                    if (_HTML.ElementExists(DOM, "//*[@class='cnn_stryimg640captioned']/img[1]"))
                    {
                        string imageElement = _HTML.XpathGetElement(DOM, "//*[@class='cnn_stryimg640captioned']/img[1]");
                        image = _HTML.Attrib(imageElement, "src");
                        caption = _HTML.XpathGetElement(DOM, "//*[@class='cnn_strycaptiontxt']",true);
                    }
                    else if (_HTML.ElementExists(DOM, "//*[@class='cnn_strycntntlft']"))
                    {
                        string imageElement = _HTML.XpathGetElement(DOM, "//*[@class='cnn_strycntntlft']");
                        image = _HTML.Attrib(imageElement, "src");
                        caption = _HTML.Attrib(imageElement, "alt");
                    }
                    
                    // An image path containing "/video" is treated as site-relative and given the
                    // site's host prefix.
                    if (image.IndexOf("/video") != -1)
                    {
                        image = "http://www.cnn.com" + image;
                    }
                    // Builds "section ,subsection" in lower case: SECTION "US" with SUBSECTION
                    // "Crime" gives "us ,crime", and with no subsection it gives just "us".
                    string category_sub = "", category_main = "";
                    category_sub = _HTML.Attrib(_HTML.XpathGetElement(DOM, "//meta[@name='SUBSECTION']"), "content");
                    if (!_TEXT.IsNullOrEmpty(category_sub))
                    {
                        category_sub = " ," + category_sub.ToLower();
                    }
                    category_main = _HTML.Attrib(_HTML.XpathGetElement(DOM, "//meta[@name='SECTION']"), "content").ToLower();
                    category = category_main + category_sub;
                    // A placeholder image means the picture lives in a gallery; the script
                    // variable flashvars.galleryUrl gives the XML path, which is fetched through
                    // _File.GetContents.
                    if (image.IndexOf(@"_no_flash.gif") > -1)
                    {
                        Match m1 = _TEXT.regMatch(@"flashvars.galleryUrl\s=\s*'([^\']*)'", DOM);
                        string xmlDataPath = m1.Groups[1].Value;
                        xmlDataPath = "http://www.cnn.com" + xmlDataPath;
                        string xmlContents = _File.GetContents(xmlDataPath);
                        // The image becomes the first dir CDATA value plus the first lgUrl value,
                        // so dir "x/" and lgUrl "y.jpg" give "x/y.jpg"; the caption is the first
                        // caption CDATA.
                        string rootPath = _TEXT.regMatch(@"<dir><!\[CDATA\[(.*?)\]", xmlContents).Groups[1].Value.Trim();
                        string imageNode = _TEXT.regMatch(@"<lgUrl>(.*?)</lgUrl>", xmlContents).Groups[1].Value.Trim();
                        image = rootPath + imageNode;
                        caption = _TEXT.regMatch(@"<caption><!\[CDATA\[(.*?)\]", xmlContents).Groups[1].Value;
                    }
                    else if (image.IndexOf("1px.gif") > -1)
                    {
                        image = string.Empty;
                    }
                    
                }
                else
                {
                    body = _HTML.XpathGetElementMulti(DOM, "//*[@class='cnnBlogContentPost']/p");
                    image = _HTML.Attrib(_HTML.XpathGetElement(DOM, "//*[@class='cnnWideImage']"), "src");
                    // Attrib matches cnnSectionName= followed by a quoted value anywhere in the
                    // page text, so a script assignment is found as well as an attribute.
                    category = _HTML.Attrib(DOM, "cnnSectionName");
                }
                // Keywords are taken before the dateline and footer are cut below, so text in
                // those parts can become keywords.
                keywords = _TEXT.Keywordize(body);
                // Removes a bold lead such as a dateline when it is followed by " --".
                body = _TEXT.regReplace(@"<b>.*?</b> --", "", body);
                // With . crossing newlines, this deletes the footer paragraph and everything after
                // it up to the end of body.
                body = _TEXT.regReplace("<p class=\"cnn_strycbftrtxt\">.*", "", body);
                if (_TEXT.IsNullOrEmpty(title))
                {
                    // The page title is the fallback, with the site-name suffix and any spaces and
                    // dash before it removed.
                    title = _HTML.XpathGetElement(DOM, "//title",true);
                    title = _TEXT.regReplace(@"\s*-\s*CNN.com", "", title);
                }
                if (_TEXT.IsNullOrEmpty(image))
                {
                    // Takes the first .jpg URL in the page that follows the CDN path with a
                    // four-digit segment; .Value is empty when nothing matches.
                    image = _TEXT.regMatch(@"http://i.?.cdn.turner.com/cnn/[0-9]{4}/.*?.jpg",DOM).Value;
                }
                // Deletes "&#" and the digits after it from numeric character references; the
                // trailing semicolon stays in the title.
                title = _TEXT.regReplace(@"&#[0-9]*", "", title);
                // Group 1 holds everything up to the last "/" before "story.", and group 2 holds
                // the rest, so ".../story.pic.jpg" becomes ".../c1main.pic.jpg".
                Match m2 = _TEXT.regMatch(@"(http://.*/)story\.(.*.jpg)", image);
                if (m2.Success)
                {
                    image = m2.Groups[1].Value + "c1main." + m2.Groups[2].Value;
                }
                // A caption that contains ".jpg" is a file name used as alt text, so it is
                // cleared.
                Match m3 = _TEXT.regMatch(@".*\.jpg", caption);
                if (m3.Success)
                {
                    caption = string.Empty;
                }
                // This matches only when no subsection was added, because a subsection turns the
                // category into "opinion ,...".
                if (category == "opinion")
                {
                    body = body.Replace("<em>", "").Replace("</em>", "");
                    if (image.IndexOf("tzleft") > -1) { image = ""; }
                }
            }
            public void getNYTimes()
            {
                // Article paragraphs are tried first; the entry-content selectors are used for the
                // other page layout.
                body = _HTML.XpathGetElementMulti(DOM, "//*[@class='articleBody']/p");
                if (body.Length > 0)
                {
                    image = _HTML.Attrib(_HTML.XpathGetElement(DOM, "//div[@class='articleSpanImage']/img|//div[@class='image']//img"), "src");
                }
                else
                {
                    body = _HTML.XpathGetElementMulti(DOM, "//div[@class='entry-content']/p");
                    // Attrib over all entry images joined together returns the src of the first
                    // one.
                    image = _HTML.Attrib(_HTML.XpathGetElementMulti(DOM, "//div[@class='entry-content']//img"), "src");
                }
                if (image.Length > 0)
                {
                    // Switches the inline image name to its popup version, so
                    // "x-articleInline.jpg" becomes "x-popup.jpg".
                    image = image.Replace("-articleInline.jpg", "-popup.jpg");
                }
                caption = _HTML.XpathGetElement(DOM, "//p[@class='caption']|//span[@class='caption']",true);
                keywords = _TEXT.Keywordize(body);
                title = _HTML.XpathGetElement(DOM, "//title",true).Replace("NYTimes.com", "");
                string category_sub = "";
                string category_main = "";
                // Each non-empty part gets a leading comma so that the parts can be joined
                // directly after the selected tab name.
                category_sub = _HTML.Attrib(_HTML.XpathGetElement(DOM, "//meta[@name='SCG']"), "content");
                if (category_sub.Length > 0)
                {
                    category_sub = "," + category_sub;
                }
                category_main = _HTML.XpathGetElement(DOM, "//ul[@class='subNavigation']/li[contains(@class,'selected')]/a",true);
                if (category_main.Length > 0)
                {
                    category_main = "," + category_main;
                }
                string full_category = _HTML.XpathGetElement(DOM, "//ul[@class='tabs']/li[@class='selected']/a",true);
                // When the selected navigation item and the SCG meta value are the same apart from
                // case, only one is kept: tab "World", nav "Asia" and SCG "asia" give
                // "World,Asia", and "Europe" instead of "asia" gives "World,Asia,Europe"; two
                // empty parts also count as equal, leaving only the tab name.
                if (category_main.ToLower() == category_sub.ToLower())
                {
                    category = full_category + category_main;
                    return;
                }
                category = full_category + category_main + category_sub;
            }

            public void getBBC()
            {

                // The union covers both story-body markup and the older table-cell layout.
                body = _HTML.XpathGetElementMulti(DOM, "//*[@class='story-body']//p|//td[@class='storybody']//p");
                // Uses an uppercase <P> pattern, but regReplace ignores case, so lowercase tags
                // match too; paragraphs holding the media-player placeholder text are dropped.
                body = _TEXT.regReplace(@"<P>.*?Media requires JavaScript to play.</P>", "", body);
                title = _HTML.XpathGetElement(DOM, "//h1[@class='story-header']",true);
                // The caption container and the table image share one selector; the caption is
                // read from a span inside it, and the alt text is the fallback.
                string imageProperties = _HTML.XpathGetElement(DOM, "//div[contains(@class,'caption')]|//table[@class='storycontent']/tbody/tr[2]/td/div/img");
                caption = _HTML.XpathGetElement(imageProperties, "//span",true);
                if (caption.Length == 0)
                {
                    caption = image = _HTML.Attrib(imageProperties, "alt");
                }
                // Attrib returns the first src inside the matched markup, or empty when there is
                // none.
                image = _HTML.Attrib(imageProperties, "src");
                
            }

            public void getMSNBC()
            {
                body = _HTML.XpathGetElementMulti(DOM, "//div[@id='intelliTXT']//p|//div[@class='articleText']//p");
                // Inner HTML of the main art block; the caption and the first src anywhere inside
                // it are read only when the block exists.
                string imageProperties = _HTML.XpathGetElement(DOM, "//div[@id='mainart']",true);
                if (imageProperties.Length > 0)
                {
                    caption = _HTML.XpathGetElement(imageProperties, "//div[@id='caption']",true);
                    image = _HTML.Attrib(imageProperties, "src");
                }
                title = _HTML.XpathGetElement(DOM, "//h1[@class='gl_headline']|//*[@id='headline']",true);
                // Deletes any single element whose text contains "All rights reserved".
                body = _TEXT.regReplace(@"<[^>]*>[^>]*All rights reserved[^<]*</[^>]*>", "", body);
                // _HTML.Clean renames img to ximg and removes scripts, forms, objects and similar
                // elements from the body.
                body = _HTML.Clean(body);
                keywords = _TEXT.Keywordize(body);
                // The first object element is taken from the original DOM and appended after Clean
                // has run, so an embedded player survives the clean-up.
                string objectElement = _HTML.XpathGetElement(DOM, "//object");
                if (objectElement.Length > 0)
                {
                    body += objectElement;
                }
                keywords = _TEXT.Keywordize(body);
                	
            }

            /// <summary>
            /// Generic extraction for any page: it strips non-content elements and site chrome,
            /// scores each parent element by the text length of its long paragraphs, and appends
            /// the long paragraphs of the best-scoring parent to body after an &lt;hr&gt;.
            /// </summary>
            public void getStory_1()
            {
                string html = DOM;
                html = _HTML.XpathRemoveNodes(html, "//script|//noscript|//link|//iframe|//frameset|//frame|//applet|//style|//form|//input|//button|//textarea|//label");
                html = _HTML.XpathGetElement(html, "//body",true);
				// Collapses runs of spaces and tabs, then drops indentation after newlines, so
				// text lengths below reflect visible text.
				html = _TEXT.regReplace(@"[ \t]+", " ", html);
				html = _TEXT.regReplace(@"\n\s+", "\n", html);
				// Links inside list items are treated as navigation and removed.
				html = _HTML.XpathRemoveNodes(html, "//li/a");
				// Each pass removes elements whose class, id or alt contains a chrome word;
				// cleanByAtrrib keeps the earlier markup if a pass would remove more than half of
				// it.
				html = cleanByAtrrib(html, "class");
				html = cleanByAtrrib(html, "id");
				html = cleanByAtrrib(html, "alt");
				html = _HTML.XpathRemoveNodes(html, @"//*[contains(@style,'display:none')]|//*[contains(@style,'display : none')]|//*[contains(@style,'display: none')]");
				html = _TEXT.regReplace(@"<!--.*?-->", "", html);
				html = _TEXT.regReplace(@"<ul[^>]*>\s*(?:<li[^>]*>[\s\n\r\t]*</li>\s*)*</ul>", "", html);
				// A run of 50 or more non-tag characters that ends in a line break is wrapped as a
				// paragraph, so >text...<br> becomes ><p class="jalleno">text...<br></p>, and text
				// separated by line breaks is then scored like real paragraphs.
				html = _TEXT.regReplace(@">([^<>]{50,}<br\s*/?>)", "><p class=\"jalleno\">$1</p>", html);

				HtmlDocument hDoc = new HtmlDocument();
				hDoc.LoadHtml(html);
				// HtmlAgilityPack returns null here when the page has no <p>; the loop below then
				// throws outside the try, and api's catch absorbs it.
				HtmlNodeCollection pNodes = hDoc.DocumentNode.SelectNodes("//p");
				System.Collections.Hashtable FinalDocs = new System.Collections.Hashtable();

				foreach (HtmlNode n in pNodes)
				{
					// Paragraphs are pooled by their parent's XPath; only those with more than 50
					// characters of text count, so paragraphs of 120, 80 and 30 characters under
					// one parent score 200.
					string key = n.ParentNode.XPath;
					if (n.InnerText.Length > 50)
					{
						if (!FinalDocs.ContainsKey(key))
						{
							FinalDocs.Add(key, n.InnerText.Length);
						}
						else
						{
							FinalDocs[key] = (int)FinalDocs[key] + n.InnerText.Length;
						}
					}


				}
				try
				{
					string largestXPath = "";
					int largestLen = 0;
					// The strict > keeps the first key seen when two scores tie, and Hashtable
					// gives no defined order for its keys.
					foreach (string key in FinalDocs.Keys)
					{
						if ((int)FinalDocs[key] > largestLen)
						{
							largestLen = (int)FinalDocs[key];
							largestXPath = key;
						}
					}
					// When no paragraph qualified, largestXPath stays empty, the selection throws,
					// and the catch leaves body unchanged.
					string result = hDoc.DocumentNode.SelectSingleNode(largestXPath).InnerHtml;
					// Reloading hDoc replaces the parsed page with the winning fragment, so XPaths
					// taken from the earlier parse no longer apply.
					hDoc.LoadHtml(result);
					HtmlNodeCollection sNodes = hDoc.DocumentNode.SelectNodes("//p");
					string sResult = "";
					// Inside the winner, only paragraphs with more than 50 characters of text are
					// kept, joined in document order.
					foreach (HtmlNode n in sNodes)
					{
						if (n.InnerText.Length > 50)
						{
							sResult += n.OuterHtml;
						}
					}

					// Appends rather than assigns, so anything already in body stays in front of
					// the separator.
					body += "<hr>" + sResult;

				}
				catch
				{
				}

            }

            public void getStoryByXPath(string xpath)
            {
                WebBrowser browser = new WebBrowser();
                browser.Visible = false;
                browser.ScriptErrorsSuppressed = true;
                browser.Name = "xBrowser";
                browser.DocumentText = DOM;
                // The result is the outer HTML of the first node the XPath selects in the DOM
                // string; it is empty when nothing matches or the path is invalid.
                body = _HTML.XpathGetElement(DOM, xpath);
                browser.Dispose();
            }
			/// <summary>
			/// Removes every element whose given attribute contains any of the listed words as a
			/// case-sensitive substring, so "nav" also matches "unavailable".
			/// </summary>
			public string cleanByAtrrib(string html, string attributeName)
			{
				string original_html = html;
				html = _HTML.XpathRemoveNodes(original_html, 
					"//*[contains(@" + attributeName + ",'tools')]|//*[contains(@" + attributeName + ",'toolbar')]|//*[contains(@" 
					+ attributeName + ",'logo')]|//*[contains(@" + attributeName + ",'banner')]|//*[contains(@" + attributeName + ",'links')]|//*[contains(@" + attributeName + ",'nav')]|//*[contains(@" 
					+ attributeName + ",'featured')]|//*[contains(@" + attributeName + ",'header')]|//*[contains(@" + attributeName + ",'comment')]|//*[contains(@" + attributeName + ",'facebook')]|//*[contains(@" 
					+ attributeName + ",'addthis')]|//*[contains(@" + attributeName + ",'socia')]|//*[contains(@" 
					+ attributeName + ",'related')]|//*[contains(@" + attributeName + ",'digg')]|//*[contains(@" + attributeName + ",'share')]|//*[contains(@" 
					+ attributeName + ",'twitter')]|//*[contains(@" + attributeName + ",'footer')]|//*[contains(@" + attributeName + ",'promo')]|//*[contains(@" 
					+ attributeName + ",'feature')]|//*[contains(@" + attributeName + ",'ads')]|//*[contains(@" + attributeName + ",'mail')]|//*[contains(@" 
					+ attributeName + ",'print')]");
				// Guards against over-removal: 10,000 characters reduced to 4,000 gives 0.4, so
				// the input is returned unchanged, while 6,000 keeps the result; an empty input
				// gives 0/0, which is NaN, the test is false, and the re-serialized text is
				// returned.
				if (((double)html.Length / original_html.Length) < 0.50)
				{
					return original_html;
				}
				return html;
				
			}
        
            /// <summary>
            /// Heuristic extraction: the first parent whose paragraph markup, minus scripts and
            /// links, is longer than 500 characters is cleaned and appended to body, and the loop
            /// then stops. Any failure replaces body with a failure line, and the finally block
            /// always strips comments, link lists and social or related blocks.
            /// </summary>
            public void getStoryOld()
            {
                string html = DOM;
                html = _TEXT.regReplace(@">([^<>]+)(<br>)", "><p class=\"jallenoBR\">$1</p>", html);
                html = _TEXT.regReplace(@"<p>[\s\r\n]*</p>", "", html);
                html = _TEXT.regReplace(@"<p>\s*<p>", "<p>", html);
                html = _TEXT.regReplace(@"</p>\s*</p>", "</p>", html);
                HtmlDocument hDoc = new HtmlDocument();
                hDoc.LoadHtml(html);
                HtmlNodeCollection pNodes = hDoc.DocumentNode.SelectNodes("//p");
                System.Collections.Hashtable FinalDocs = new System.Collections.Hashtable();
                try
                {
                    foreach (HtmlNode pNode in pNodes)
                    {
                        string key = pNode.ParentNode.XPath;
                        // Collects the outer HTML of every <p> under the parent, nested ones
                        // included.
                        string parentHtml = _HTML.XpathGetElementMulti(pNode.ParentNode.OuterHtml,"//p");
                        int contentLength = _HTML.XpathRemoveNodes(parentHtml, "//script|//a").Length;
                        // The 500 limit is measured on markup length, tags included, not on
                        // visible text; a parent that has already been seen is skipped.
                        if (FinalDocs.ContainsKey(key) || contentLength <= 500) { continue; }
                        FinalDocs.Add(key, pNode.ParentNode.InnerHtml);
                        string result = pNode.ParentNode.InnerHtml;
                        result = _TEXT.regReplace(@">[\s\n]+<", ">\n<", result);
                        // Removes only the first node that the expression selects.
                        result = _HTML.XpathRemoveSingleNode(result,"//h1|//h2//h3");
                        result = _HTML.XpathRemoveNodes(result, "//script|//noscript|//link|//iframe|//frameset|//frame|//applet|//style|//form|//input|//button|//textarea|//label");
                        result = _HTML.XpathRemoveNodes(result, "style", "display:none");
                        result = _HTML.XpathRemoveNodes(result, "style", "display: none");
                        result = _HTML.XpathRemoveNodes(result, "class", "comment");
                        // Plain string replacement turns ximg tags, as written by _HTML.Clean and
                        // _HTML.URLToFile, back into img, and also changes "ximg" anywhere in the
                        // text.
                        result = result.Replace("ximg", "img");
                        // Puts a line break between an image and a word that directly follows it.
                        result = _TEXT.regReplace(@"(<img[^>]*>)(\s*\w+)", "$1<br>$2", result);
                        // Everything from an element starting with "post a comment" or "trackback"
                        // to the end of the string is replaced by a fixed h1 marker.
                        result = _TEXT.regReplace(@"<(\w+)[^>]*>\s*(post a comment|trackback).*", "<h1>fucked up</h1>", result);
                        result = _TEXT.regReplace(@"<div[^>]*social[^>]*>.*?</div>","", result);
                        result = _TEXT.regReplace(@"<p class=""jallenoBR"">(.*?)</p>", "$1<br>", result);
                        
                        Match largest_img = _TEXT.regMatch(@"<img[^>]*width=""[2-9][0-9]{2,}""[^>]*>",result);
                        string image = largest_img.Value;
                        string ps = "<br>"+_HTML.XpathGetElementMulti(result, "/p");
                        ps = _HTML.XpathRemoveNodes(ps, "//div|//ul");
                        // Only this first qualifying parent is used, because of the break that
                        // follows.
                        body += result;
                        break;
                    }
                }
                catch (Exception ex)
                {
                    body = "--------failed-------<br>" + ex.Message;
                }
                finally
                {
                    body =_TEXT.regReplace("<!--.*?-->", "", body);
                    // Removes list items that hold only a link, then any list left empty.
                    body = _TEXT.regReplace("\\s*<li><a[^>]*>.*?</a></li>\\s*", "", body);
                    body = _TEXT.regReplace("\\s*<ul>\\s*</ul>\\s*", "", body);
                    body = _TEXT.regReplace("<(\\w+)[^<]*>\\s*related[^<]*</\\1+>", "", body);
                    // Drops elements whose opening tag has one of the listed words in its name or
                    // attributes, ignoring case; the lazy .*? ends at the first closing tag of the
                    // same name, so nested same-name elements are cut at the inner close.
                    body = _TEXT.regReplace(@"<(\w+)[^>]*(?:addthis|socia|related|digg|share|twitter|comments|footer|promo|feature|ads|mail)[^>]*>.*?</\1>", "", body);

                }
                
            }

            
        }

        public class _File
        {
            /// <summary>
            /// A path containing "http:" in any case is fetched over the web; anything else,
            /// including an "https:" URL, is read as a local file in full.
            /// </summary>
            public static string GetContents(string fileName)
            {
                string html = string.Empty;
                if (fileName.ToLower().IndexOf("http:") > -1)
                {
                    html = _HTML.GetURLContents(fileName);
                }
                else
                {
                    StreamReader sr = new StreamReader(fileName);
                    html = sr.ReadToEnd();
                    sr.Close();
                }
                // Shows the text in a modal message box, so the caller waits until it is
                // dismissed.
                MessageBox.Show(html);
                return html;
            }
            /// <summary>
            /// Creates or overwrites the file and writes the contents plus a line terminator; any
            /// exception gives false.
            /// </summary>
            public static bool PutContents(string filename, string contents)
            {
                try
                {
                    StreamWriter sw = new StreamWriter(filename);
                    sw.WriteLine(contents);
                    sw.Close();
                    return true;
                }
                catch
                {
                    return false;
                }
            }
        } //_File

        public class _FTP
        {
            private static void CreateDirectoryOnFTP(string inFTPServerAndPath, string inUsername, string inPassword, string inNewDirectory)
            {
                // The new directory name is appended to the server path after a "/"; a failing FTP
                // reply makes GetResponse throw WebException.
                FtpWebRequest ftpReq = (FtpWebRequest)FtpWebRequest.Create(inFTPServerAndPath + "/" + inNewDirectory);
                ftpReq.Credentials = new NetworkCredential(inUsername, inPassword);
                ftpReq.UsePassive = true;
                ftpReq.UseBinary = true;
                ftpReq.KeepAlive = false;
                ftpReq.Method = WebRequestMethods.Ftp.MakeDirectory;
                FtpWebResponse response = (FtpWebResponse)ftpReq.GetResponse();
            }
        }

        public class _HTML
        {
            /// <summary>
            /// The document's Body must exist, so the page has to be loaded before any element can
            /// be appended.
            /// </summary>
            public static void InsertScript(System.Windows.Forms.HtmlDocument Document, string scriptText)
            {
                Append(Document, "script", scriptText);
            }
            public static void Append(System.Windows.Forms.HtmlDocument Document, string tagName, string innerHTML)
            {
                HtmlElement body = Document.Body;
                HtmlElement scriptEl = Document.CreateElement(tagName);
                // The text is set through mshtml's script element interface, which assumes the
                // created element is a script element.
                IHTMLScriptElement element = (IHTMLScriptElement)scriptEl.DomElement;
                element.text = innerHTML;
                body.AppendChild(scriptEl);
            }
            /// <summary>
            /// Runs the page's own getStory function by appending a script, then reads the inner
            /// HTML of the element with id jQuery_Temp_Results. The query goes into a single-quoted
            /// script string as it is, so it must not contain a quote or backslash; a missing
            /// results element gives empty.
            /// </summary>
            public static string jQuery(System.Windows.Forms.HtmlDocument DOM, string query)
            {
                HtmlElement body = DOM.Body;
                HtmlElement scriptEl = DOM.CreateElement("script");
                scriptEl.Id = "jQuery_Temp_Script";
                IHTMLScriptElement element = (IHTMLScriptElement)scriptEl.DomElement;
                element.text = "getStory('" + query + "');";
                body.AppendChild(scriptEl);
                string results = string.Empty;
                try
                {
                    results = DOM.GetElementById("jQuery_Temp_Results").InnerHtml;
                    
                     }
                catch
                {
                }
                return results;
            }
            /// <summary>
            /// Returns the outer HTML of the first match; no match makes item null, and that
            /// exception, like one from an invalid XPath, is caught and empty is returned.
            /// </summary>
            public static string XpathGetElement(string htmlText, string xpath)
            {
                HtmlDocument hDoc = new HtmlDocument();
                hDoc.LoadHtml(htmlText);
                string results = string.Empty;
                try
                {
                    HtmlNode item = hDoc.DocumentNode.SelectSingleNode(xpath);
                    results = item.OuterHtml;
                }
                catch
                {

                }
                return results;
            }
            /// <summary>
            /// Returns the trimmed inner HTML of the first match, with the same empty result on no
            /// match or an invalid path.
            /// </summary>
            public static string XpathGetElement(string htmlText,string xpath, bool InnerOnly)
            {
                HtmlDocument hDoc = new HtmlDocument();
                hDoc.LoadHtml(htmlText);
                string results = string.Empty;
                try
                {
                    HtmlNode item = hDoc.DocumentNode.SelectSingleNode(xpath);
                    results = item.InnerHtml.Trim();
                }
                catch
                {

                }
                return results;
            }

            /// <summary>
            /// Joins the trimmed outer HTML of every match with no separator; SelectNodes returns
            /// null on no match, which the catch turns into empty.
            /// </summary>
            public static string XpathGetElementMulti(string htmlText, string xpath)
            {
                HtmlDocument hDoc = new HtmlDocument();
                hDoc.LoadHtml(htmlText);
                string results = string.Empty;
                try
                {
                    HtmlNodeCollection nodeList = hDoc.DocumentNode.SelectNodes(xpath);
                    foreach (HtmlNode item in nodeList)
                    {
                        results += item.OuterHtml.Trim();
                    }
                }
                catch
                {
                }


                return results;
            }

            /// <summary>
            /// The document is re-serialized first, so even with no match the returned text is
            /// HtmlAgilityPack's output rather than the input. Removal is by string replacement, so
            /// every identical copy of the node's markup disappears.
            /// </summary>
            public static string XpathRemoveSingleNode(string htmlText, string xpath)
            {
                HtmlDocument hDoc = new HtmlDocument();
                hDoc.LoadHtml(htmlText);
                HtmlNode item = hDoc.DocumentNode.SelectSingleNode(xpath);
                string html = hDoc.DocumentNode.OuterHtml;
                try
                {
                    html = html.Replace(item.OuterHtml, "");
                }
                catch
                {
                }
                return html;
            }

            /// <summary>
            /// Each selected node's markup is cut from the serialized text; when an outer node is
            /// removed before one nested in it, the inner replacement finds nothing left to remove.
            /// </summary>
            public static string XpathRemoveNodes(string htmlText,string xpath)
            {
                HtmlDocument hDoc = new HtmlDocument();
                hDoc.LoadHtml(htmlText);
                HtmlNodeCollection finalNodes = hDoc.DocumentNode.SelectNodes(xpath);
                string html = hDoc.DocumentNode.OuterHtml;
                try
                {
                    foreach (HtmlNode node in finalNodes)
                    {
                        html = html.Replace(node.OuterHtml, "");
                    }
                }
                catch
                {
                }
                return html;
            }

            public static string XpathRemoveNodes(string htmlText, string attribute, string value)
            {
                HtmlDocument hDoc = new HtmlDocument();
                hDoc.LoadHtml(htmlText);
                HtmlNodeCollection finalNodes = hDoc.DocumentNode.SelectNodes("//*[contains(@" + attribute + ",'" + value + "')]");
                string html = hDoc.DocumentNode.OuterHtml;
                try
                {
                    foreach (HtmlNode node in finalNodes)
                    {
                        html = html.Replace(node.OuterHtml, "");
                    }
                }
                catch
                {
                }
                return html;
            }

            /// <summary>
            /// True when the first match has non-empty outer HTML, which is false for no match or
            /// an invalid path.
            /// </summary>
            public static bool ElementExists(string htmlText, string xpath)
            {
                string test = XpathGetElement(htmlText, xpath);
                if (test.Length > 0)
                {
                    return true;
                }
                return false;
            }

            public static string Attrib(string element, string attributeName) //Src("<img src=\"http://www.yahoo.com/gif.gif\" bgcolor=\"#000000\">")
            {
                    // Matches the first occurrence anywhere in the text, case-sensitively and with
                    // no word boundary, so "src" also matches inside "data-src"; the value is read
                    // up to a double quote and must end with the opening quote, and no match gives
                    // empty.
                    string imgPattern = attributeName+@"\s*=\s*(""|')(?<attrib>([^""]*))\1";
                    Match imgMatch = _TEXT.regMatch(imgPattern, element);
                    return imgMatch.Groups["attrib"].Value;
                    
            }

            public static string InnerText(string doc)
            {
                HtmlDocument hDoc = new HtmlDocument();
                hDoc.LoadHtml(doc);
                return hDoc.DocumentNode.InnerText.Trim();
            }
            public static string InnerHTML(string doc)
            {
                HtmlDocument hDoc = new HtmlDocument();
                hDoc.LoadHtml(doc);
                return hDoc.DocumentNode.InnerHtml;
            }
            /// <summary>
            /// Renames images to ximg, turns figure and figcaption into div elements whose class
            /// holds the old name (&lt;figure&gt; becomes &lt;div class="figure"&gt;), and detaches
            /// head, script, form and similar nodes. Each try absorbs the null collection returned
            /// when nothing matches.
            /// </summary>
            public static string Clean(string doc)
            {
                HtmlDocument hDoc = new HtmlDocument();
                hDoc.LoadHtml(doc);
                HtmlNodeCollection coll = hDoc.DocumentNode.SelectNodes("//img");
                try
                {
                    foreach (HtmlNode node in coll)
                    {
                        node.Name = "ximg";
                    }
                }
                catch
                {
                }
                HtmlNodeCollection colFigures = hDoc.DocumentNode.SelectNodes("//figure|//figcaption");
                try
                {
                    foreach (HtmlNode node in colFigures)
                    {
                        
                        node.SetAttributeValue("class", node.Name);
                        node.Name = "div";
                    }
                }
                catch
                {
                }
                HtmlNodeCollection finalNodes = hDoc.DocumentNode.SelectNodes("//head|//meta|//script|//noscript|//link|//iframe|//frameset|//frame|//applet|//object|//style|//form|//input|//button|//textarea");
                try
                {
                    foreach (HtmlNode node in finalNodes)
                    {
                        node.ParentNode.RemoveChild(node);
                    }
                }
                catch
                {
                }
                return hDoc.DocumentNode.OuterHtml;
            }
            /// <summary>
            /// Downloads the page through HtmlWeb, applies the same ximg rename and element removal
            /// as Clean (without the head, meta and noscript entries), and saves the result to the
            /// file.
            /// </summary>
            public static void URLToFile(string url, string filename)
            {
                HtmlWeb hw = new HtmlWeb();
                HtmlDocument doc = hw.Load(url);
                HtmlNodeCollection coll = doc.DocumentNode.SelectNodes("//img");
                
                try
                {
                    foreach (HtmlNode node in coll)
                    {
                        node.Name = "ximg";
                    }
                }
                catch
                {
                }
                
                HtmlNodeCollection finalNodes = doc.DocumentNode.SelectNodes("//script|//link|//iframe|//frameset|//frame|//applet|//object|//style|//form|//input|//button|//textarea");
                try
                {
                    foreach (HtmlNode node in finalNodes)
                    {
                        node.ParentNode.RemoveChild(node);
                    }
                }
                catch
                {
                }
                doc.Save(filename);
            }
            /// <summary>
            /// Performs a GET and returns the whole response body as text; request failures such as
            /// non-success status codes throw to the caller.
            /// </summary>
            public static string GetURLContents(string url)
            {
                
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                using (WebResponse response = request.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        public class _SQLite
        {
            /// <summary>
            /// One connection is shared by all methods, and each call opens it and normally closes
            /// it again.
            /// </summary>
            public SQLiteConnection connection { get; set; }

            public _SQLite(string fileName)
            {
                connection = new SQLiteConnection("Data Source=" + fileName);
            }

                                                                                                                                                                       
            public int xSQLInsert(string tableName, Hashtable columns)
            {
                try
                {
                    SQLiteCommand command = new SQLiteCommand(connection);
                    List<string> names = new List<string>();
                    List<string> markers = new List<string>();
                    int index = 0;
                    foreach (DictionaryEntry pair in columns)
                    {
                        string marker = "@p" + index;
                        index++;
                        names.Add(QuoteIdentifier(pair.Key.ToString()));
                        markers.Add(marker);
                        command.Parameters.AddWithValue(marker, pair.Value.ToString());
                    }
                    command.CommandText = "INSERT INTO " + QuoteIdentifier(tableName) + " (" + string.Join(",", names) + ") VALUES (" + string.Join(",", markers) + ")";
                    // The connection is left open because last_insert_rowid is per connection and
                    // must be read on the same one.
                    RunCommand(command, false);
                    int returnObject = LastInsertRowID();
                    connection.Close();

                    return returnObject;
                    
                }
                catch
                {
                    connection.Close();
                    return 0;
                }
            }

            public int LastInsertRowID()
            {
                // Parsing into int throws for row ids above int.MaxValue; the reader is disposed
                // but the connection stays open for the caller to close.
                using (SQLiteDataReader reader = ExecuteReader("SELECT last_insert_rowid() AS ID"))
                {
                    reader.Read();
                    return int.Parse(reader["ID"].ToString());
                }
            }


            public void xSQLUpdate(string tableName, Hashtable columns, string priKey)
            {
                SQLiteCommand command = new SQLiteCommand(connection);
                        
                string keyValue = "";
                List<string> setClauses = new List<string>();
                int index = 0;
               
                foreach (DictionaryEntry pair in columns)
                {
                    if (pair.Key.ToString() == priKey)
                    {
                        keyValue = pair.Value.ToString();                        
                    }
                    else
                    {
                        string marker = "@p" + index;
                        index++;
                        setClauses.Add(QuoteIdentifier(pair.Key.ToString()) + "=" + marker);
                        command.Parameters.AddWithValue(marker, pair.Value.ToString());
                    }
                }
                command.Parameters.AddWithValue("@key", keyValue);
                command.CommandText = "UPDATE " + QuoteIdentifier(tableName) + " SET " + string.Join(",", setClauses)
                       + " WHERE (" + QuoteIdentifier(priKey) + "=@key)";
                RunCommand(command, true);
            }
            
            public void xSQLDelete(string tableName, string primaryColumn, string rowValue)
            {
                SQLiteCommand command = new SQLiteCommand(connection);
                command.CommandText = "DELETE FROM " + QuoteIdentifier(tableName) + " WHERE " + QuoteIdentifier(primaryColumn) + " =@value";
                command.Parameters.AddWithValue("@value", rowValue);
                RunCommand(command, true);
            }
            
            public void xSQLDelete(string tableName, string primaryColumn, int ID)
            {
                SQLiteCommand command = new SQLiteCommand(connection);
                command.CommandText = "DELETE FROM " + QuoteIdentifier(tableName) + " WHERE " + QuoteIdentifier(primaryColumn) + " =@value";
                command.Parameters.AddWithValue("@value", ID);
                RunCommand(command, true);
            }

            /// <summary>
            /// SQLite accepts backtick quoting; an inner backtick is doubled, so my`col becomes
            /// `my``col`.
            /// </summary>
            private static string QuoteIdentifier(string name)
            {
                return "`" + name.Replace("`", "``") + "`";
            }

            /// <summary>
            /// Opening an already open connection throws, and every failure closes the connection
            /// before the exception is rethrown.
            /// </summary>
            private void RunCommand(SQLiteCommand command, bool closeConnection)
            {
                try
                {
                    connection.Open();
                    command.ExecuteNonQuery();
                    if (closeConnection)
                    {
                        connection.Close();
                    }
                }
                catch
                {
                    connection.Close();
                    throw;
                }
            }
            /// <summary>
            /// Runs the raw statement text; any error is ignored, and the connection is closed only
            /// on success.
            /// </summary>
            public void NoneQuery(string queryStatement)
            {
                
                try
                {
                    
                    SQLiteCommand command = new SQLiteCommand(connection);
                    command.CommandText = queryStatement;
                    connection.Open();
                    command.ExecuteNonQuery();
                    connection.Close();
                }
                catch 
                {
                    
                }
            }
            /// <summary>
            /// Same as the one-argument form but leaves the connection open after running.
            /// </summary>
            public void NoneQuery(string queryStatement,bool DontCloseConnection)
            {
                
                try
                {
                    SQLiteCommand command = new SQLiteCommand(connection);
                    command.CommandText = queryStatement;
                    connection.Open();
                    command.ExecuteNonQuery();
                }
                catch
                {

                }
            }

            /// <summary>
            /// A failed Open, for example on a connection that is already open, is ignored so that
            /// the open connection is reused; the caller must dispose the reader and close the
            /// connection.
            /// </summary>
            public SQLiteDataReader ExecuteReader(string queryStatement)
            {
                SQLiteCommand command = new SQLiteCommand(connection);
                command.CommandText = queryStatement;
                try
                {
                    connection.Open();
                }
                catch
                {
                }
                return command.ExecuteReader();
            }

            public DataTable SQLDataTable(string queryStatement)
            {
                SQLiteCommand command = new SQLiteCommand(connection);
                command.CommandText = queryStatement;
                connection.Open();
                DataTable resultTable = new DataTable();
                using (SQLiteDataReader reader = command.ExecuteReader())
                {
                    // With no rows the table is not loaded and comes back without columns as well
                    // as rows.
                    if (reader.HasRows)
                    {
                        resultTable.Load(reader);
                    }
                }
                
                connection.Close();
                return resultTable;
            }

        }

        public class _TEXT
        {
            /// <summary>
            /// MD5 over the ASCII bytes, written as 32 lowercase hex characters; ASCII encoding
            /// turns non-ASCII characters into '?' before hashing.
            /// </summary>
            public static string HashString(string Value)
            {
                System.Security.Cryptography.MD5CryptoServiceProvider x = new System.Security.Cryptography.MD5CryptoServiceProvider();
                byte[] bs = System.Text.Encoding.ASCII.GetBytes(Value);
                bs = x.ComputeHash(bs);
                string s = "";
                for (int i = 0; i < bs.Length; i++)
                {
                    s += bs[i].ToString("x2").ToLower();
                }
                return s;
            }

            /// <summary>
            /// Whitespace-only text counts as empty; a null argument throws because Trim runs
            /// first.
            /// </summary>
            public static bool IsNull(string value)
            {
                if (value.Trim() == string.Empty) { return true;}
                return false;
            }

            /// <summary>
            /// Trims before testing, so whitespace-only text is treated as empty, and null throws
            /// instead of returning true.
            /// </summary>
            public static bool IsNullOrEmpty(string value)
            {
                return String.IsNullOrEmpty(value.Trim());
            }
            public static string RandomString(int size, bool lowerCase)
            {
                StringBuilder builder = new StringBuilder();
                Random random = new Random();
                char ch;
                for (int i = 0; i < size; i++)
                {
                    // NextDouble is in [0,1), so the code is 65 to 90, the letters A to Z; 0.5
                    // gives 78, which is 'N'. A new Random per call is seeded from the clock, so
                    // calls in quick succession can repeat.
                    ch = Convert.ToChar(Convert.ToInt32(Math.Floor(26 * random.NextDouble() + 65)));
                    builder.Append(ch);
                }
                if (lowerCase)
                    return builder.ToString().ToLower();
                return builder.ToString();
            }

            /// <summary>
            /// Joins the values in Hashtable order; every value must be a string for CopyTo into
            /// the string array to succeed.
            /// </summary>
            public static string implode(string glue, Hashtable piecesarray)
            {
                string[] pieces = new string[piecesarray.Count];
                piecesarray.Values.CopyTo(pieces, 0);
                return (string.Join(glue, pieces));
            }
            /// <summary>
            /// Joins the keys instead of the values; getKeys only selects this overload.
            /// </summary>
            public static string implode(string glue, Hashtable piecesarray,object getKeys)
            {
                string[] pieces = new string[piecesarray.Count];
                piecesarray.Keys.CopyTo(pieces, 0);
                return (string.Join(glue, pieces));
            }
            /// <summary>
            /// Unlike regReplace, regMatch and regMatchAll use no options, so they are
            /// case-sensitive and . does not match a newline.
            /// </summary>
            public static Match regMatch(string pattern, string input)
            {
                return new Regex(pattern).Match(input);
            }
            public static MatchCollection regMatchAll(string pattern, string input)
            {
                return new Regex(pattern).Matches(input);
            }

            public static string regReplace(string pattern, string replacement, string input)
            {
                return new Regex(pattern, RegexOptions.IgnoreCase | RegexOptions.Singleline).Replace(input, replacement);
            }

            public static string Keywordize(string text)
            {
                // Captures runs of two or more capitalized words of at least two letters each, so
                // "the White House said" yields "White House" once trimmed.
                MatchCollection mc = regMatchAll(@"((?:[A-Z](?:\w+)\s?){2,})", text);
                Hashtable keywords = new Hashtable();
                int i = 0;
                foreach (Match m in mc)
                {
                    string k = m.Groups[1].Value.Trim();
                    if (!keywords.ContainsKey(k))
                    {
                        keywords.Add(k, k);
                    }
                    // The check runs after each match has been handled, so the eighth match (i =
                    // 7) triggers the return, and at most eight distinct phrases are joined with
                    // ", " in Hashtable order.
                    if (i > 6)
                    {
                        return Jalleno._TEXT.implode(", ", keywords);
                    }
                    i++;
                }
                return Jalleno._TEXT.implode(", ", keywords);
            }
        } //_TEXT

    }
}
