/*
 * Stores magazine details (manager, issue number and year, all as strings) on top of the Publish
 * base type.
 */
namespace Publishmentation
{
    class Magazine : Publish
    {
        private string manager;

        public string Manager
        {
            get { return manager; }
            set { manager = value; }
        }
        private string magazineNumber;

        public string MagazineNumber
        {
            get { return magazineNumber; }
            set { magazineNumber = value; }
        }
        private string magazinyear;

        public string Magazinyear
        {
            get { return magazinyear; }
            set { magazinyear = value; }
        }
            /// <summary>
            /// The body is empty, so a record passed here is neither stored nor checked, unlike in
            /// BookPublishing.
            /// </summary>
            public override void rePublishing(RePublishmentClass republishment)
        {
        }
    }
}
