namespace Publishmentation
{
    abstract class Publish
    {
        public abstract void rePublishing(RePublishmentClass republishment);
    }

    class RePublishmentClass
    {
    }
}
