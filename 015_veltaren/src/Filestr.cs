/// <summary>
/// Holds a result code, message and row count as strings, plus an array of file URL and version
/// pairs.
/// </summary>
public class Filestr
{
    public string ResultCode { get; set; }

    public string ResultMsg { get; set; }

    public string TotalRows { get; set; }

    public FilePoduct[] @file { get; set; }
}

public class FilePoduct
{
    public string file_url { get; set; }

    public string Version_no { get; set; }
}
