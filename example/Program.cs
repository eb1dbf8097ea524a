using System;
using System.Collections;
using System.Windows.Forms;

namespace FacebookPoster
{
    // Usage: JallenoExample <page file or http URL> <site (CNN, NYTimes, BBC, ..., Story_1, StoryOld) or XPath> <SQLite file>
    class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            // GetContents shows the page in a message box first; close it after two seconds so the example runs unattended.
            Timer closer = new Timer { Interval = 2000 };
            closer.Tick += (s, e) => { if (Application.OpenForms.Count > 0) Application.OpenForms[0].Close(); };
            closer.Start();
            Jalleno.xStory story = new Jalleno.xStory { DOM = Jalleno._File.GetContents(args[0]) };
            closer.Stop();
            story.api(args[1]);
            Console.WriteLine("title: " + story.title);
            Console.WriteLine("image: " + story.image);
            Console.WriteLine("caption: " + story.caption);
            Console.WriteLine("category: " + story.category);
            Console.WriteLine("keywords: " + story.keywords);
            Console.WriteLine("body: " + story.body);

            Jalleno._SQLite db = new Jalleno._SQLite(args[2]);
            db.NoneQuery("CREATE TABLE IF NOT EXISTS stories (id INTEGER PRIMARY KEY AUTOINCREMENT, title TEXT, body TEXT, image TEXT, caption TEXT, keywords TEXT, category TEXT)");
            Hashtable row = new Hashtable();
            row["title"] = story.title;
            row["body"] = story.body;
            row["image"] = story.image;
            row["caption"] = story.caption;
            row["keywords"] = story.keywords;
            row["category"] = story.category;
            Console.WriteLine("saved as id " + db.xSQLInsert("stories", row));
            Console.WriteLine("stories in " + args[2] + ": " + db.SQLDataTable("SELECT id FROM stories").Rows.Count);
        }
    }
}
