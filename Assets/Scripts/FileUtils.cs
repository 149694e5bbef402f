/*
 * Static helpers that write, read and delete UTF-8 text files, by default under
 * Application.persistentDataPath. Failures are logged and returned as false or an empty string
 * instead of being thrown.
 */
using System.IO;
using System.Text;
using UnityEngine;

public class FileUtils
{
    //路径 文件名 内容
    public static bool WriteFile(string FilePath,string FileName, string Text)
    {
        try
        {
            // File.Create replaces any existing file. FilePath and FileName are joined directly,
            // so FilePath must end with a separator.
            using (FileStream fs = File.Create(FilePath + FileName))
            {
                // StreamWriter with Encoding.UTF8 writes a byte-order mark; ReadFile's
                // StreamReader with the same encoding skips it on reading.
                using (StreamWriter sw = new StreamWriter(fs, Encoding.UTF8))
                {
                    sw.Write(Text);
                    sw.Flush();
                }
            }
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.ToString());
            return false;
        }

        return true;
    }

    //文件名 内容
    public static bool WriteFile(string FileName, string Text)
    {
        try
        {
            using (FileStream fs = File.Create(Application.persistentDataPath + "//" + FileName))
            {
                using (StreamWriter sw = new StreamWriter(fs, Encoding.UTF8))
                {
                    sw.Write(Text);
                    sw.Flush();
                }
            }
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.ToString());
            return false;
        }

        return true;
    }

    //从本地读档
    public static string ReadFile(string FileName)
    {
        string m_filePath = Application.persistentDataPath + "//" + FileName;
        Debug.Log("存储路径: " + m_filePath);

        // A missing file, a read error and an empty file all return the empty string, so callers
        // cannot tell them apart.
        if (!File.Exists(m_filePath))
        {
            return string.Empty;
        }

        string ret = string.Empty;
        try
        {
            using (FileStream fs = File.Open(m_filePath, FileMode.Open, FileAccess.Read))
            {
                using (StreamReader sr = new StreamReader(fs, Encoding.UTF8))
                {
                    ret = sr.ReadToEnd();
                }
            }
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.ToString());
            return string.Empty;
        }

        return ret;
    }

    //删除本地存档
    public static void DeleteFile(string FileName)
    {
        string m_filePath = Application.persistentDataPath + "/" + FileName;
        // Deleting a file that does not exist is a silent no-op, and delete errors are only
        // logged.
        if (!File.Exists(m_filePath))
        {
            return;
        }

        try
        {
            File.Delete(m_filePath);
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.ToString());
        }
    }
}
