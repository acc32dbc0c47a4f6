/*
 * Saves an object of type T to a file and restores it, using either BinaryFormatter or
 * XmlSerializer. Every method catches all exceptions, closes any stream it opened and shows the
 * message in a MessageBox instead of throwing. Callers therefore only ever see false from a save,
 * or a fresh new T() from a failed load.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;

namespace VellaLio
{
    /// <summary>
    /// 把实现数据存储到 二进制或xml文件 和 从 二进制或xml文件中还原 的接口类，实现了 类型可序列化 
    /// </summary>
        public class SerializableFile<T>
         where T :new()//对传人的实体类的约束，必须有无参构造即可
    {
        //data序列化到二进制文件
        public bool SaveBinarySerializeFile(T Obj, string FilePathAndName)
        {
            FileStream stream = null;
            try
            {
                // FileMode.Create truncates an existing file when it opens, so a save that fails
                // partway can leave the old content already lost.
                stream = new FileStream(FilePathAndName, FileMode.Create);
                BinaryFormatter b = new BinaryFormatter();
                // Throws SerializationException when T is not marked serializable, and the catch
                // turns that into false.
                b.Serialize(stream, Obj);
                stream.Close();
                return true;

            }
            catch (Exception er)
            {
                if (stream != null)
                    stream.Close();
                MessageBox.Show(er.Message);
                return false;
            }

        }

        //序列化XmlSerializer到文本文件中
        public bool SaveXmlSerializeFile(T Obj, string FilePathAndName)
        {
            FileStream stream = null;
            try
            {
                stream = new FileStream(FilePathAndName, FileMode.Create);
                // The serializer is built from the runtime type of Obj, so a null Obj throws here
                // and is reported like any other failure.
                XmlSerializer ser = new XmlSerializer(Obj.GetType());
                ser.Serialize(stream, Obj);
                stream.Close();
                return true;
            }
            catch (Exception er)
            {
                if (stream != null)
                    stream.Close();
                MessageBox.Show(er.Message);
                return false;
            }
        }

        //BinarySerialize回复实体类对象数据
        public T LoadBinaryValue(string BinFilePathName)
        {
             FileStream stream = null;
             try
             {
                 stream = new FileStream(BinFilePathName, FileMode.Open);
                 BinaryFormatter b = new BinaryFormatter();
                // The cast throws when the file holds a different type, and that case also lands
                // in the catch.
                T data =(T) b.Deserialize(stream);
                 stream.Close();
                 return data;
             }
             catch (Exception er)
             {
                 if (stream != null)
                     stream.Close();
                 MessageBox.Show(er.Message);
                 // Activator.CreateInstance relies on the new() constraint, so a missing or
                 // unreadable file yields a default-constructed T rather than null.
                 return (T)Activator.CreateInstance(typeof(T));
             }

        }

        //XmlSerialize回复实体类对象数据
        public T LoadXmlSerializeValue(string XmlFilePathName)
        {
            FileStream stream = null;
            try
            {
                stream = new FileStream(XmlFilePathName, FileMode.Open);
                XmlSerializer ser = new XmlSerializer(typeof(T));
                T data =(T)ser.Deserialize(stream);
                stream.Close();
                return data;
            }
            catch (Exception er)
            {
                if (stream != null)
                    stream.Close();
                MessageBox.Show(er.Message);
                return (T)Activator.CreateInstance(typeof(T));
            }
        }

    }
}
