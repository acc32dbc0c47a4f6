/*
 * Builds a TObjShowInfo from an XML element's type and name attributes.
 */
using System;

namespace VellaLio
{
    /// <summary>
    /// 序列化用的辅助类
    /// </summary>
  
    public class TSerializationXml
    {
       
        public TSerializationXml()
        {

        }

        /// <summary>
        /// 解序列化回复TObjShowInfo对象信息
        /// </summary>
        /// <param name="xchn">含有type和name属性的节点</param>
        /// <returns>TObjShowInfo对象</returns>
        public VellaLio.FileConfOper.TObjShowInfo DesSerialization(System.Xml.Linq.XElement xchn)
        {
            VellaLio.FileConfOper.TObjShowInfo m = new VellaLio.FileConfOper.TObjShowInfo();
            // Nothing is caught here, so a missing attribute or a non-numeric type reaches the
            // caller as an exception. For example, type="2" name="a.jpg" yields ShowType 2 and the
            // name a.jpg.
            m.ShowType = int.Parse(xchn.Attribute("type").Value);
            m.SPicOrVideoFile_Name = xchn.Attribute("name").Value;
            return m;
        }
    }
}
