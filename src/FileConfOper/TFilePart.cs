/*
 * Keeps an ordered list of play entries with a cursor that the move methods shift and the player
 * reads. Every move goes through GetObjIndex, which moves the cursor only when the target index
 * holds an entry. So stepping past either end returns null and leaves the cursor where it was.
 * Removing a single entry does not adjust the cursor, while RemoveAll resets it to zero.
 */
using System;
using System.Collections.Generic;

namespace VellaLio.FileConfOper
{
    /// <summary>
    /// 播放列表：TObjShowInfo 的列表及其当前位置，新列表的当前位置为第一项
    /// </summary>
    public class TFilePart : IA_FilePart
    {
        private List<TObjShowInfo> FileList = new List<TObjShowInfo>();
        /// <summary>
        /// Starts at 0 even on an empty list, where GetCurrentObj then returns null.
        /// </summary>
        private int CurrentIndex = 0;
        private string PartName = "";

        #region IA_FilePart 成员

        public override bool AddFileChild(TObjShowInfo PlayFileInfo)
        {
            FileList.Add(PlayFileInfo);
            return true;
        }

        public override bool Remove(int Index)
        {
            // Out-of-range indexes fail with false instead of throwing.
            if (Index < 0 || Index >= FileList.Count)
                return false;
            FileList.RemoveAt(Index);
            return true;
        }

        public override bool RemoveAll()
        {
            FileList.Clear();
            CurrentIndex = 0;
            return true;
        }

        public override TObjShowInfo GetFileInfo(int Index)
        {
            if (Index < 0 || Index >= FileList.Count)
                return null;
            return FileList[Index];
        }

        /// <summary>
        /// 列表项数，设置无效
        /// </summary>
        public override int FileListCount
        {
            get { return FileList.Count; }
            set { }
        }

        public override string SFile_PartName
        {
            get { return PartName; }
            set { PartName = value; }
        }

        #endregion

        #region Iserch 成员

        /// <summary>
        /// 移到指定位置，越界时返回null且位置不变
        /// </summary>
        public override object GetObjIndex(int index)
        {
            TObjShowInfo m = GetFileInfo(index);
            if (m != null)
                CurrentIndex = index;
            return m;
        }

        /// <summary>
        /// 移到下一项，已在最后一项时返回null
        /// </summary>
        public override object GetObjNext()
        {
            // For example, with 4 entries and the cursor at 3, this asks for index 4, gets null
            // and the cursor stays at 3.
            return GetObjIndex(CurrentIndex + 1);
        }

        /// <summary>
        /// 移到上一项，已在第一项时返回null
        /// </summary>
        public override object GetObjPre()
        {
            return GetObjIndex(CurrentIndex - 1);
        }

        /// <summary>
        /// 按文件名查找，没有时返回-1
        /// </summary>
        public override int FindKey(string Key)
        {
            // Returns the first exact, case-sensitive match, so a later entry with the same name
            // is never found.
            return FileList.FindIndex(delegate(TObjShowInfo m) { return m.SPicOrVideoFile_Name == Key; });
        }

        public override object GetCurrentObj()
        {
            return GetFileInfo(CurrentIndex);
        }

        public override void GoFirst()
        {
            CurrentIndex = 0;
        }

        public override void GoLast()
        {
            // On an empty list Max keeps the cursor at 0 rather than -1.
            CurrentIndex = Math.Max(FileList.Count - 1, 0);
        }

        public override int GetCurrentIndex()
        {
            return CurrentIndex;
        }

        #endregion
    }
}
