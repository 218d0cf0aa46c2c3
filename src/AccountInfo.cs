/*
 * Serializable account record whose string fields start empty, so an empty Username is what the
 * login code treats as having no account.
 */
using UnityEngine;

[System.Serializable]
public class AccountInfo
{
    public string Username = string.Empty;
    public string Password = string.Empty;
    public int Tokens;
    public string Icon = string.Empty;
    public Sprite IconImage;
}
