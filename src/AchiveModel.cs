/*
 * Editor-created asset holding one achievement's display text keys, icon, id and buyable flag.
 */
using UnityEngine;

[CreateAssetMenu]
public class AchiveModel : ScriptableObject
{
    public string title;
    public string desc;
    public string id;
    public bool buyable;
    public Sprite sprite;
}
