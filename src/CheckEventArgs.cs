using System;

/// <summary>
/// Base event data for package checks, extended by ErrorEventArgs.
/// </summary>
public class CheckEventArgs : EventArgs
{
    /// <summary>
    /// Request code.
    /// </summary>
    public int requestCode { get; set; }

    /// <summary>
    /// Gets or sets the permission.
    /// </summary>
    /// <value>The permission.</value>
    public string permission { get; set; }
}
