/*
 * Reads, writes and deletes text files under Application.persistentDataPath, resolving each
 * relative path through GetWritablePath first.
 */
using UnityEngine;
using System.IO;

public static class SystemFileIO
{
    public static string GetWritablePath(string dirPath)
    {
        // Joining with "/" and then collapsing "//" lets "/save" and "save" map to the same path.
        string path = (Application.persistentDataPath + "/" + dirPath).Replace("//", "/");
        return path;
    }

    public static bool DirectoryExists(string dirPath)
    {
        return Directory.Exists(GetWritablePath(dirPath));
    }

    public static void CreateDirectory(string dirPath)
    {
        string fullPath = GetWritablePath(dirPath);
        if (Directory.Exists(fullPath))
        {
            return;
        }
        Directory.CreateDirectory(fullPath);

    }

    public static FileInfo GetFileInfo(string filePath)
    {
        FileInfo info = new FileInfo(GetWritablePath(filePath));
        return info;
    }

    public static void WriteFileContents(string filePath, string text, bool append = false)
    {
        string file = GetWritablePath(filePath);

        // Takes everything up to and including the last slash: "save/data.json" creates
        // ".../save/" if it is missing.
        string fileDir = file.Substring(0, file.LastIndexOf("/") + 1);
        if (!Directory.Exists(fileDir))
        {
            Directory.CreateDirectory(fileDir);
        }

        StreamWriter sw = null;
        FileInfo fileInfo = new FileInfo(file);
        // Appends only when the file already exists; otherwise CreateText creates the file or
        // overwrites it.
        if (fileInfo.Exists && append == true)
        {
            sw = fileInfo.AppendText();
        }
        else
        {
            sw = fileInfo.CreateText();
        }
        sw.Write(text);
        sw.Flush();
        sw.Close();
        sw.Dispose();
    }

    /// <summary>
    /// Returns null when the file is missing and an empty string when it exists but is empty.
    /// </summary>
    public static string ReadFileContents(string filePath, bool autoJudge = true)
    {
        string file = GetWritablePath(filePath);
        if (File.Exists(file))
        {
            string readText = string.Empty;
            FileInfo fileInfo = new FileInfo(file);
            StreamReader sr = fileInfo.OpenText();
            readText = sr.ReadToEnd();
            sr.Close();
            sr.Dispose();
            return readText;
        }
        return null;
    }

    /// <summary>
    /// Does nothing when the file does not exist.
    /// </summary>
    public static void DeleteFile(string filePath, bool autoJudge = true)
    {
        string file = GetWritablePath(filePath);
        if (File.Exists(file))
        {
            File.Delete(file);
        }
    }
}
