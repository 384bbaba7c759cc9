// Stand-in for the Google Play plug-in's AndroidNativeUtility and AN_PackageCheckResult: no other
// app is installed here, so every package check reports not installed, on a following frame.
using System;
using System.Collections;
using SA.Common.Pattern;

public class AN_PackageCheckResult
{
    public bool IsSucceeded { get; private set; }
    public string packageName { get; private set; }

    public AN_PackageCheckResult(string packageName, bool installed)
    {
        this.packageName = packageName;
        IsSucceeded = installed;
    }
}

public class AndroidNativeUtility : Singleton<AndroidNativeUtility>
{
    public static event Action<AN_PackageCheckResult> OnPackageCheckResult;

    public void CheckIsPackageInstalled(string packageName)
    {
        StartCoroutine(ReportNotInstalled(packageName));
    }

    private IEnumerator ReportNotInstalled(string packageName)
    {
        yield return null;
        if (OnPackageCheckResult != null)
        {
            OnPackageCheckResult(new AN_PackageCheckResult(packageName, false));
        }
    }
}
