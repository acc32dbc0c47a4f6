/*
 * Declares an abstract cursor over a collection: fetch by index, step forward or back, jump to
 * first or last, find by key, and report the current object and index.
 */
namespace VellaLio.FileConfOper
{
    public abstract class Iserch
    {
        public abstract object GetObjIndex(int index);
        public abstract object GetObjNext();
        public abstract object GetObjPre();
        public abstract int FindKey(string Key);
        public abstract object GetCurrentObj();
        public abstract void GoFirst();
        public abstract void GoLast();
        public abstract int GetCurrentIndex();
    }
}
