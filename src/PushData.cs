/*
 * Plain holder for one NeiDaoWindow entry, filled from a gamePush reply.
 */
using UnityEngine;
using UnityEngine.UI;

public class PushData
{
    public string name;
    public string bigIconUrl;
    public string miniIconUrl;
    public string downloadUrl;
    public string detailed;
}
