/*
 * Declares the abstract shape of a named, index-addressed list of TObjShowInfo entries, with add,
 * remove, lookup and count members that subclasses must implement on top of Iserch.
 */
using System;
using System.Windows.Forms;
using VellaLio;
namespace VellaLio.FileConfOper
{
    public abstract class IA_FilePart : Iserch
    {
        public abstract bool AddFileChild(TObjShowInfo PlayFileInfo);
        public abstract bool Remove(int Index);
        public abstract bool RemoveAll();
        public abstract TObjShowInfo GetFileInfo(int Index);

        public abstract int FileListCount
        {
            get;
            set;
        }
        public abstract string SFile_PartName
        {
            get;
            set;
        }
    }
}
