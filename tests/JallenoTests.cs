/*
 * Runs xUnit tests over the Jalleno helpers, grouped by area: story extraction for each site, HTML
 * XPath and cleanup, reading files and HTTP, SQLite row helpers, and text helpers. Story tests
 * build an xStory from an inline page string, call api with a site name or an XPath, and compare
 * the fields it fills. Network tests fetch from a loopback HttpListener started by Serve, which
 * answers one request. Reads that pop up a message box go through ClosingTheBox so they finish
 * unattended. Each SQLite test opens its own temporary file, so row ids start at 1 in every test.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace FacebookPoster
{
    public class StoryTests
    {
        /// <summary>
        /// Sets DOM before calling api, because api fills title, image, caption, category, keywords
        /// and body from that page.
        /// </summary>
        static Jalleno.xStory Story(string site, string page)
        {
            Jalleno.xStory story = new Jalleno.xStory { DOM = page };
            story.api(site);
            return story;
        }

        [Fact]
        public void KnownSite_FilledBySiteRules_ThenFinishedByApi()
        {
            // The page carries fb_title, SECTION and SUBSECTION metas, a captioned image, a
            // caption paragraph and a lead paragraph with a bold dateline.
            Jalleno.xStory story = Story("CNN", "<html><head><title>Budget - CNN.com</title>"
                + "<meta name=\"fb_title\" content=\"Senate Passes Budget\"/><meta name=\"SECTION\" content=\"POLITICS\"/><meta name=\"SUBSECTION\" content=\"Congress\"/></head><body>"
                + "<div class=\"cnn_stryimg640captioned\"><img src=\"http://i2.cdn.turner.com/cnn/2011/POLITICS/story.senate.jpg\"/></div><p class=\"cnn_strycaptiontxt\">The Senate floor</p>"
                + "<div class=\"cnn_strycntntlft\"><p class=\"lead\"><b>WASHINGTON (CNN)</b> -- The United States Senate voted on <a href=\"http://x/\">Friday</a>.</p></div></body></html>");

            Assert.Equal("Senate Passes Budget", story.title);
            // Both section metas are lower-cased and joined with " ,": POLITICS and Congress give
            // "politics ,congress".
            Assert.Equal("politics ,congress", story.category);
            // The story part of the image file name is replaced with c1main, so story.senate.jpg
            // becomes c1main.senate.jpg.
            Assert.Equal("http://i2.cdn.turner.com/cnn/2011/POLITICS/c1main.senate.jpg", story.image);
            Assert.Equal("The Senate floor", story.caption);
            // Keywords are capitalised runs joined with ", ": WASHINGTON comes from the dateline
            // and "The United States Senate" from the lead.
            Assert.Equal("WASHINGTON, The United States Senate", story.keywords);
            // The body is built as image tag, italic caption paragraph, hr, then the text. The
            // dateline and its "--" are dropped and the link text is wrapped in strong.
            Assert.Equal("<img src=\"http://i2.cdn.turner.com/cnn/2011/POLITICS/c1main.senate.jpg\" /><p><em>The Senate floor</em></p><hr />"
                + "<p> The United States Senate voted on <strong>Friday</strong>.</p>", story.body);
        }

        /// <summary>
        /// Each row holds a site, a page, then the expected title, image, caption, category and
        /// body, where an empty string means that field stays empty. In the NYTimes rows, "
        /// NYTimes.com" is cut from the title, the image name changes from articleInline to popup,
        /// and the category is built from the selected tab and subnav. The SCG value is added only
        /// on the blog page. The second BBC row has no span, so the caption falls back to the
        /// image's alt text.
        /// </summary>
        [Theory]
        [InlineData("Yahoo", "<h1 id='yn-title'>Quake</h1><div class='yn-story-content'> <p>Tokyo shook.</p> </div><div id='yn-story-main-media'><img src='http://l.yimg.com/a/quake.jpg' alt='Rubble'></div>",
            "Quake", "http://l.yimg.com/a/quake.jpg", "Rubble", "", "<img src=\"http://l.yimg.com/a/quake.jpg\" /><p><em>Rubble</em></p><hr /><p>Tokyo shook.</p>")]
        [InlineData("EzineArticles", "<div id='body'><p>Ezine text</p></div>", "", "", "", "", "<div><p>Ezine text</p></div>")]
        [InlineData("ArticleBase", "<div class='KonaBody'><p>Kona text</p></div>", "", "", "", "", "<div><p>Kona text</p></div>")]
        [InlineData("Squidoo", "<div class='module lens_intro'>Intro</div><div class='ad'>Ad</div><div class='module textmodule'>Text</div>", "", "", "", "", "<div>Intro</div><div>Text</div>")]
        [InlineData("eHow", "<div class='intro FLC'><p>Intro</p></div><div class='article FLC'><h1>How to</h1><ol><li id='jsArticleStep1'><div>Photo</div><p>Step one</p></li></ol><script>x()</script></div>",
            "", "", "", "", "<div><ol><li id='jsArticleStep1'><p>Step one</p></li></ol></div>")]
        [InlineData("TheGuardian", "<div id='main-article-info'><h1>Floods</h1></div><figure><img src='http://g.co/f.jpg'><figcaption>River</figcaption></figure><div id='article-wrapper'><p>Rain fell.</p><div>x</div><p>More rain.</p></div>",
            "Floods", "http://g.co/f.jpg", "River", "", "<img src=\"http://g.co/f.jpg\" /><p><em>River</em></p><hr /><p>Rain fell.</p><p>More rain.</p>")]
        [InlineData("NYTimes", "<title>Africa Votes - NYTimes.com</title><meta name='SCG' content='africa'><ul class='tabs'><li class='selected'><a>World</a></li></ul><ul class='subNavigation'><li class='selected'><a>Africa</a></li></ul>"
            + "<div class='articleSpanImage'><img src='http://nyt.com/v-articleInline.jpg'></div><p class='caption'>Voters</p><div class='articleBody'><p>Polls opened.</p></div>",
            "Africa Votes - ", "http://nyt.com/v-popup.jpg", "Voters", "World,Africa", "<img src=\"http://nyt.com/v-popup.jpg\" /><p><em>Voters</em></p><hr /><p>Polls opened.</p>")]
        [InlineData("NYTimes", "<title>Blog</title><meta name='SCG' content='business'><ul class='tabs'><li class='selected'><a>World</a></li></ul><ul class='subNavigation'><li class='selected'><a>Africa</a></li></ul>"
            + "<div class='entry-content'><p>Blog text.</p><img src='http://nyt.com/b.jpg'></div>",
            "Blog", "http://nyt.com/b.jpg", "", "World,Africa,business", "<img src=\"http://nyt.com/b.jpg\" /><hr /><p>Blog text.</p>")]
        [InlineData("BBC", "<h1 class='story-header'>Storm</h1><div class='story-body'><div class='caption'><img src=\"http://bbc.co.uk/s.jpg\" alt=\"Waves\"/><span>Big waves</span></div><p>Wind rose.</p></div>",
            "Storm", "http://bbc.co.uk/s.jpg", "Big waves", "", "<img src=\"http://bbc.co.uk/s.jpg\" /><p><em>Big waves</em></p><hr /><p>Wind rose.</p>")]
        [InlineData("BBC", "<div class='story-body'><div class='caption'><img src=\"http://bbc.co.uk/s.jpg\" alt=\"Waves\"/></div><p>Wind rose.</p></div>",
            "", "http://bbc.co.uk/s.jpg", "Waves", "", "<img src=\"http://bbc.co.uk/s.jpg\" /><p><em>Waves</em></p><hr /><p>Wind rose.</p>")]
        public void EachSite_UsesItsOwnRules(string site, string page, string title, string image, string caption, string category, string body)
        {
            Jalleno.xStory story = Story(site, page);
            // One assertion compares all five fields, so the array order must match the InlineData
            // parameter order.
            Assert.Equal(new[] { title, image, caption, category, body }, new[] { story.title, story.image, story.caption, story.category, story.body });
        }

        [Fact]
        public void MSNBC_GetsKeywordsAndTheVideoObject()
        {
            Jalleno.xStory story = Story("MSNBC", "<h1 class='gl_headline'>Launch</h1><div id='intelliTXT'><p class='x'>The Space Shuttle Atlantis flew.</p><p>(c) NBC. All rights reserved.</p></div><object data='v.swf'></object>");
            Assert.Equal("Launch", story.title);
            Assert.Equal("The Space Shuttle Atlantis", story.keywords);
            Assert.Equal("<p>The Space Shuttle Atlantis flew.</p><object data='v.swf'></object>", story.body);
        }

        [Fact]
        public void CNN_Rules_BlogPageAndFallbacks()
        {
            // On a blog page the entity without a semicolon and the " - CNN.com" suffix leave the
            // title, the em markup survives in the body, and the cnnWideImage img becomes the
            // image.
            Jalleno.xStory story = Story("CNN", "<title>Opinion: Tax &#8217plan - CNN.com</title><div class='cnnBlogContentPost'><p>A <em>bold</em> idea.</p></div>"
                + "<img class='cnnWideImage' src='http://i2.cdn.turner.com/cnn/tzleft.jpg'>");
            Assert.Equal("Opinion: Tax plan", story.title);
            Assert.Equal("http://i2.cdn.turner.com/cnn/tzleft.jpg", story.image);
            Assert.Equal("<img src=\"http://i2.cdn.turner.com/cnn/tzleft.jpg\" /><hr /><p>A <em>bold</em> idea.</p>", story.body);

            // On a regular story body the img inside the text is not used as the image and is
            // removed from the body, and the em tags are stripped.
            story = Story("CNN", "<meta name='SECTION' content='OPINION'><div class='cnn_strycntntlft'><p>A <em>bold</em> idea.</p><img src='http://i.cdn.turner.com/cnn/tzleft.jpg'></div>");
            Assert.Equal("opinion", story.category);
            Assert.Equal("", story.image);
            Assert.Equal("<p>A bold idea.</p>", story.body);
        }

        [Fact]
        public void UnknownPage_GetsTheLargestTextBlock()
        {
            string para = "<p>This paragraph is long enough to count as part of the story text.</p>";
            // The page mixes a script, a link list, a box holding one 60-character paragraph, and
            // a story div with three long paragraphs around one short line.
            string page = "<html><head><script>var a;</script></head><body><ul><li><a href='/'>Home</a></li></ul>"
                + "<div class='box'><p>" + new string('x', 60) + "</p></div>"
                + "<div class='story'>" + para + "<p>Short line.</p>" + para + para + "</div></body></html>";

            // Story_1 returns only the long paragraphs of the story div behind an hr, so "Short
            // line." between them is dropped.
            Assert.Equal("<hr>" + para + para + para, Story("Story_1", page).body);
            string nav = "<div class='nav'><p>" + new string('n', 250) + "</p></div>";
            string shortLines = string.Concat(Enumerable.Repeat("<p>Short line.</p>", 10));
            // A single 250-character paragraph in a nav div still loses to the story div, and the
            // ten trailing short lines are left out.
            Assert.Equal("<hr>" + para + para + para, Story("Story_1", "<body>" + nav + "<div class='story'>" + para + para + para + shortLines + "</div></body>").body);

            string paras = string.Concat(Enumerable.Repeat(para, 8));
            // StoryOld returns the eight paragraphs as they are, without an hr and without the
            // trailing list, share div and script.
            Assert.Equal(paras, Story("StoryOld", "<div><p>Menu</p></div><div class='story'>" + paras
                + "<ul><li><a href='/'>Home</a></li></ul><div class='share'>Share this</div><script>x()</script></div>").body);
        }

        [Fact]
        public void UnknownPage_WithoutParagraphsOrUnknownSite_LeavesBodyEmpty()
        {
            // The result is empty in three cases: a page with no paragraph, a page whose only
            // paragraph is short, and a site name that is neither known nor an XPath.
            Assert.Equal("", Story("Story_1", "<body><div>no paragraphs</div></body>").body);
            Assert.Equal("", Story("Story_1", "<body><p>Short line.</p></body>").body);
            Assert.Equal("", Story("NoSuchSite", "<p>x</p>").body);
        }

        [Fact]
        public void CallersXPath_GivesThatElement()
        {
            // An XPath given as the site makes body the outer markup of the first matching
            // element, with the id attribute gone.
            Assert.Equal("<div><p>Hi</p></div>", Story("//div[@id='story']", "<div id='nav'>Menu</div><div id='story'><p>Hi</p></div>").body);
        }
    }

    public class HtmlTests
    {
        /// <summary>
        /// The shared page has a hidden paragraph, a span with a title attribute and an entity, so
        /// one string serves the markup, text and attribute queries.
        /// </summary>
        const string Page = "<html><body><div id='a' class='keep'><p>One</p><p style='display:none'>Two</p></div><span title=\"t1\">Three &amp; four</span></body></html>";

        [Fact]
        public void XPathQueries_GiveMarkupOrText_AndEmptyWhereNothingMatches()
        {
            // XpathGetElement gives the first match as markup, or as text when the flag is true.
            // XpathGetElementMulti joins every match.
            Assert.Equal("<p>One</p>", Jalleno._HTML.XpathGetElement(Page, "//p"));
            Assert.Equal("One", Jalleno._HTML.XpathGetElement(Page, "//p", true));
            Assert.Equal("<p>One</p><p style='display:none'>Two</p>", Jalleno._HTML.XpathGetElementMulti(Page, "//p"));
            // XpathRemoveSingleNode removes only the first match, while XpathRemoveNodes removes
            // them all.
            Assert.Equal("<div id='a' class='keep'><p>Two</p></div>", Jalleno._HTML.XpathRemoveSingleNode("<div id='a' class='keep'><p>One</p><p>Two</p></div>", "//p"));
            Assert.Equal("<div id='a' class='keep'></div>", Jalleno._HTML.XpathRemoveNodes("<div id='a' class='keep'><p>One</p><p>Two</p></div>", "//p"));
            // The three-argument form removes elements by attribute value, here the paragraph
            // whose style is display:none.
            Assert.Equal("<div><p>One</p></div>", Jalleno._HTML.XpathRemoveNodes("<div><p>One</p><p style='display:none'>Two</p></div>", "style", "display:none"));
            Assert.True(Jalleno._HTML.ElementExists(Page, "//span"));
            Assert.Equal("t1", Jalleno._HTML.Attrib(Jalleno._HTML.XpathGetElement(Page, "//span"), "title"));
            // InnerText drops tags and trims the outer whitespace: " Three <b>four</b> " gives
            // "Three four".
            Assert.Equal("Three four", Jalleno._HTML.InnerText("<span> Three <b>four</b> </span>"));
            Assert.Equal("<b>x</b>", Jalleno._HTML.InnerHTML("<b>x</b>"));

            // Queries that match nothing return an empty string or false, and removals return the
            // input unchanged.
            Assert.Equal("", Jalleno._HTML.XpathGetElement(Page, "//table"));
            Assert.Equal("", Jalleno._HTML.XpathGetElement(Page, "//table", true));
            Assert.Equal("", Jalleno._HTML.XpathGetElementMulti(Page, "//table"));
            Assert.False(Jalleno._HTML.ElementExists(Page, "//table"));
            Assert.Equal("", Jalleno._HTML.Attrib("<span>x</span>", "title"));
            Assert.Equal("<p>x</p>", Jalleno._HTML.XpathRemoveSingleNode("<p>x</p>", "//table"));
            Assert.Equal("<p>x</p>", Jalleno._HTML.XpathRemoveNodes("<p>x</p>", "//table"));
            Assert.Equal("<p>x</p>", Jalleno._HTML.XpathRemoveNodes("<p>x</p>", "class", "ads"));
        }

        [Fact]
        public void Clean_RenamesImagesAndFigures_AndDropsPageParts()
        {
            // Clean removes the whole head plus script, form, iframe and object. It renames img to
            // ximg with a closing tag and turns figure and figcaption into divs carrying those
            // class names.
            Assert.Equal("<html><body><ximg src='a.jpg'></ximg><div class=\"figure\"><div class=\"figcaption\">Cap</div></div><p>Text</p></body></html>",
                Jalleno._HTML.Clean("<html><head><meta charset='utf-8'><title>T</title></head><body><img src='a.jpg'><figure><figcaption>Cap</figcaption></figure><p>Text</p>"
                + "<script>x()</script><form><input name='q'></form><iframe src='f'></iframe><object></object></body></html>"));
            // A fragment with no html or body stays a fragment, and the ximg stays inside its
            // paragraph.
            Assert.Equal("<p>Text<ximg src='a.jpg'></ximg></p>", Jalleno._HTML.Clean("<p>Text<img src='a.jpg'></p>"));
        }

        [Fact]
        public void Fetch_GivesThePage_AndSavesACleanedCopy()
        {
            string page = "<html><head><script>x()</script><link rel='stylesheet' href='s.css'></head><body><img src='a.jpg'><form></form><p>News</p></body></html>";
            // GetURLContents returns the served text unchanged.
            Assert.Equal(page, Jalleno._HTML.GetURLContents(Serve(page)));

            string file = Path.GetTempFileName();
            Jalleno._HTML.URLToFile(Serve(page), file);
            // URLToFile saves a cleaned copy. Removing the script and link leaves an empty head,
            // the form goes, and img becomes ximg.
            Assert.Equal("<html><head></head><body><ximg src='a.jpg'></ximg><p>News</p></body></html>", File.ReadAllText(file));

            Jalleno._HTML.URLToFile(Serve("<p>No images</p>"), file);
            // This page without images is written exactly as it was served.
            Assert.Equal("<p>No images</p>", File.ReadAllText(file));
        }

        [Fact]
        public void Files_AreReadFromDiskOrHttp_AndWritten()
        {
            string file = Path.GetTempFileName();
            Assert.True(Jalleno._File.PutContents(file, "Hello"));
            // A disk read adds a line break after the file text, while an HTTP read returns the
            // body as served.
            Assert.Equal("Hello" + Environment.NewLine, ClosingTheBox(() => Jalleno._File.GetContents(file)));
            Assert.Equal("<p>Served</p>", ClosingTheBox(() => Jalleno._File.GetContents(Serve("<p>Served</p>"))));
            // The path runs through an existing file, so it cannot be created, and PutContents
            // returns false instead of throwing.
            Assert.False(Jalleno._File.PutContents(Path.Combine(file, "no", "such.txt"), "x"));
        }

        // GetContents shows the text in a message box; close it from a timer on this thread.
        static string ClosingTheBox(Func<string> read)
        {
            // A WinForms timer ticks through the message loop that the box runs, so the tick can
            // close the first open form while read is still blocked.
            System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer { Interval = 300 };
            closer.Tick += (s, e) => { if (Application.OpenForms.Count > 0) Application.OpenForms[0].Close(); };
            closer.Start();
            // Stopping the timer in finally keeps it from closing some later form after read
            // returns or throws.
            try { return read(); } finally { closer.Stop(); }
        }

        // Serves the page once on 127.0.0.1 and returns its URL.
        static string Serve(string page)
        {
            // Binding to port 0 makes the system pick a free port, and the probe is stopped so
            // HttpListener can bind that port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            // The background thread answers one request and then stops the listener, so each URL
            // serves once and the thread does not keep the process alive.
            new Thread(() =>
            {
                HttpListenerContext context = listener.GetContext();
                byte[] bytes = Encoding.UTF8.GetBytes(page);
                // Setting the content length and turning off keep-alive tell the client where the
                // body ends.
                context.Response.ContentLength64 = bytes.Length;
                context.Response.KeepAlive = false;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
                listener.Stop();
            }) { IsBackground = true }.Start();
            return url;
        }
    }

    public class SQLiteTests
    {
        [Fact]
        public void Stories_AreWrittenChangedRemovedAndReadBack()
        {
            Jalleno._SQLite db = new Jalleno._SQLite(Path.GetTempFileName());
            db.NoneQuery("CREATE TABLE stories (id INTEGER PRIMARY KEY AUTOINCREMENT, title TEXT, body TEXT)");
            // Ids come back 1, 2, 3 from the new table. The apostrophe and angle bracket in the
            // body are checked when the row is read back.
            Assert.Equal(1, db.xSQLInsert("stories", new Hashtable { { "title", "One" }, { "body", "it's <p>" } }));
            Assert.Equal(2, db.xSQLInsert("stories", new Hashtable { { "title", "Two" }, { "body", "b" } }));
            Assert.Equal(3, db.xSQLInsert("stories", new Hashtable { { "title", "Three" }, { "body", "c" } }));

            // Update matches rows on the id entry in the hashtable. Delete takes either a string
            // or an integer value.
            db.xSQLUpdate("stories", new Hashtable { { "id", "1" }, { "title", "First" } }, "id");
            db.xSQLDelete("stories", "title", "Two");
            db.xSQLDelete("stories", "id", 3);
            DataTable table = db.SQLDataTable("SELECT id, title, body FROM stories");
            Assert.Equal(1, table.Rows.Count);
            Assert.Equal("First", table.Rows[0]["title"]);
            Assert.Equal("it's <p>", table.Rows[0]["body"]);

            // Passing true leaves the connection open, which the next line checks and which the
            // final Close ends.
            db.NoneQuery("INSERT INTO stories (title) VALUES ('Four')", true);
            Assert.Equal(ConnectionState.Open, db.connection.State);
            // The id is 4 even though rows 2 and 3 were deleted, because AUTOINCREMENT never
            // reuses an id.
            Assert.Equal(4, db.LastInsertRowID());
            using (SQLiteDataReader reader = db.ExecuteReader("SELECT title FROM stories ORDER BY id"))
            {
                Assert.True(reader.Read());
                Assert.Equal("First", reader["title"]);
            }
            db.connection.Close();
        }

        [Fact]
        public void Insert_ReturnsZero_AndUpdate_Throws_WhenTheyFail()
        {
            Jalleno._SQLite db = new Jalleno._SQLite(Path.GetTempFileName());
            db.NoneQuery("CREATE TABLE stories (id INTEGER PRIMARY KEY, title TEXT)");
            // A missing table and a null value each make xSQLInsert return 0 instead of throwing,
            // and no row is written.
            Assert.Equal(0, db.xSQLInsert("missing", new Hashtable { { "title", "x" } }));
            Assert.Equal(0, db.xSQLInsert("stories", new Hashtable { { "title", null } }));
            Assert.Equal(0, db.SQLDataTable("SELECT * FROM stories").Rows.Count);

            db.NoneQuery("CREATE TABLE titles (id INTEGER PRIMARY KEY, title TEXT UNIQUE)");
            Assert.Equal(1, db.xSQLInsert("titles", new Hashtable { { "title", "x" } }));
            // A duplicate UNIQUE title returns 0, and the next insert still gets 2, so the failed
            // insert used no id.
            Assert.Equal(0, db.xSQLInsert("titles", new Hashtable { { "title", "x" } }));
            Assert.Equal(2, db.xSQLInsert("titles", new Hashtable { { "title", "y" } }));
            // Unlike insert, an update that breaks the UNIQUE constraint throws a SQLiteException,
            // and later inserts still work.
            Assert.ThrowsAny<SQLiteException>(() => db.xSQLUpdate("titles", new Hashtable { { "id", "2" }, { "title", "x" } }, "id"));
            Assert.Equal(3, db.xSQLInsert("titles", new Hashtable { { "title", "z" } }));
        }
    }

    public class TextTests
    {
        [Fact]
        public void TextHelpers_DoWhatTheirNamesSay()
        {
            // Expects a fixed digest of 32 lowercase hex digits for "abc".
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Jalleno._TEXT.HashString("abc"));
            // Strings of only whitespace count as null and as empty.
            Assert.True(Jalleno._TEXT.IsNull("  "));
            Assert.False(Jalleno._TEXT.IsNull(" a "));
            Assert.True(Jalleno._TEXT.IsNullOrEmpty(" \t"));
            Assert.False(Jalleno._TEXT.IsNullOrEmpty("a"));
            // A true flag gives lowercase letters and false gives uppercase, at exactly the
            // requested length.
            Assert.Matches("^[a-z]{12}$", Jalleno._TEXT.RandomString(12, true));
            Assert.Matches("^[A-Z]{5}$", Jalleno._TEXT.RandomString(5, false));
            Assert.Equal("42", Jalleno._TEXT.regMatch(@"(\d+)", "abc 42 x").Groups[1].Value);
            Assert.Equal(3, Jalleno._TEXT.regMatchAll(@"\d", "1a2b3").Count);
            // Matching ignores case and lets dot cross newlines: the pattern's <b> matches <B>,
            // and .* spans "X\nY".
            Assert.Equal("[X\nY]", Jalleno._TEXT.regReplace(@"<b>(.*)</B>", "[$1]", "<B>X\nY</b>"));
        }

        [Fact]
        public void Implode_JoinsValuesOrKeysWithTheGlue()
        {
            Hashtable table = new Hashtable { { "k1", "v1" }, { "k2", "v2" } };
            // Hashtable order is not defined, so the joined parts are sorted before comparing. The
            // true flag joins keys instead of values.
            Assert.Equal(new[] { "v1", "v2" }, Sorted(Jalleno._TEXT.implode(" | ", table).Split(new[] { " | " }, StringSplitOptions.None)));
            Assert.Equal(new[] { "k1", "k2" }, Sorted(Jalleno._TEXT.implode(" | ", table, true).Split(new[] { " | " }, StringSplitOptions.None)));
        }

        [Fact]
        public void Keywordize_JoinsCapitalisedRunsWithCommaSpace_AtMostEight()
        {
            // Each run of capitalised words becomes one keyword, including a leading "The". The
            // result is split and sorted because the order is not checked.
            Assert.Equal(new[] { "New York Times", "The Barack Obama" },
                Sorted(Jalleno._TEXT.Keywordize("The Barack Obama met New York Times people").Split(new[] { ", " }, StringSplitOptions.None)));
            // Ten two-word runs go in and eight keywords come out, which shows the cap.
            Assert.Equal(8, Jalleno._TEXT.Keywordize("Aa Ab, Ba Bb, Ca Cb, Da Db, Ea Eb, Fa Fb, Ga Gb, Ha Hb, Ia Ib, Ja Jb").Split(',').Length);
            Assert.Equal("", Jalleno._TEXT.Keywordize("no capitals here"));
        }

        static string[] Sorted(string[] values)
        {
            Array.Sort(values);
            return values;
        }
    }
}
