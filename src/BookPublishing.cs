/*
 * Stores book details (an integer ISBN, composer, translator and designer) on top of the Publish
 * base type, and keeps an untyped list of republishment records that grows through the
 * rePublishing override.
 */
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace Publishmentation
{
   class BookPublishing : Publish
    {
        private int isbn;

        public int ISBN
        {
            get { return isbn; }
            set { isbn = value; }
        }
        private string composer;

        public string Composer
        {
            get { return composer; }
            set { composer = value; }
        }
        private string translator;

        public string Translator
        {
            get { return translator; }
            set { translator = value; }
        }
        private string designer;

        public string Designer
        {
            get { return designer; }
            set { designer = value; }
        }
        /// <summary>
        /// Starts as an empty list, so rePublishing can add to it at once; assigning RePublish
        /// replaces the list, and later adds go to the new one.
        /// </summary>
        private ArrayList rePublish = new ArrayList();

        public ArrayList RePublish
        {
            get { return rePublish; }
            set { rePublish = value; }
        }
        

        public override void rePublishing(RePublishmentClass republishment)
        {
            // Appends the record without checking for null or duplicates, so the same record can
            // appear twice.
            rePublish.Add(republishment);
        }
    }
}
