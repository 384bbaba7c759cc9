using System;

/// <summary>
/// Result event arguments.
/// </summary>
public class ResultEventArgs : EventArgs
{
    /// <summary>
    /// Request code.
    /// </summary>
    public int requestCode { get; set; }

    /// <summary>
    /// Gets or sets the denined array.
    /// </summary>
    /// <value>The denined.</value>
    public string[] denined { get; set; }

    /// <summary>
    /// Gets or sets the granted array.
    /// </summary>
    /// <value>The granted.</value>
    public string[] granted { get; set; }
}
