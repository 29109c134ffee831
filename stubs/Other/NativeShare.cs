// Stand-in for NativeShare (yasirkula's native share plug-in): keeps what is to be shared and logs Share(); no share sheet opens.
using System.Collections.Generic;
using UnityEngine;

public class NativeShare
{
    private readonly List<string> files = new List<string>();
    private string title;
    private string subject;
    private string text;

    public NativeShare AddFile(string filePath, string mime = null)
    {
        if (!string.IsNullOrEmpty(filePath))
        {
            files.Add(filePath);
        }
        return this;
    }

    public NativeShare SetTitle(string title)
    {
        this.title = title;
        return this;
    }

    public NativeShare SetSubject(string subject)
    {
        this.subject = subject;
        return this;
    }

    public NativeShare SetText(string text)
    {
        this.text = text;
        return this;
    }

    public void Share()
    {
        Debug.Log("[NativeShare] share \"" + title + "\" / \"" + subject + "\": " + text + " (" + string.Join(", ", files) + ")");
    }
}
