/*
 * Holds a tree's actions in play order, the KeyLock that marks it as played, and an optional
 * BackupKey naming the tree to play once that lock is used.
 */
using System.Collections.Generic;

public class DialogTree
{
    public string BackupKey;
    public string KeyLock;
    public List<DialogAction> Dialogs = new List<DialogAction>();

    public DialogTree(string keyLock, params DialogAction[] text)
    {
        this.KeyLock = keyLock;
        this.Dialogs.AddRange(text);
    }
    public DialogTree(string keyLock, string backupKey, params DialogAction[] text)
    {
        this.BackupKey = backupKey;
        this.KeyLock = keyLock;
        this.Dialogs.AddRange(text);
    }
}
