/*
 * Holds the current user as a singleton; update replaces it, and a null user falls back to a fresh
 * default one, so owner is not left null.
 */
using UnityEngine;

public class CUserManager : CSingleton<CUserManager>
{
    public CUser owner { get; private set; }

    public CUserManager()
    {
        owner = new CUser();
    }

    public void update(CUser user)
    {
        if(user == null)
        {
            owner = new CUser();
            return;
        }

        owner = user;
    }
}
