// Stands in for Photon's classic PhotonPlayer: a player of the stand-in's one local room, with its custom properties.
using System.Collections.Generic;
using ExitGames.Client.Photon;

public class PhotonPlayer
{
    public PhotonPlayer()
    {
        CustomProperties = new Hashtable();
    }

    public bool IsMasterClient { get; internal set; }

    public Hashtable CustomProperties { get; private set; }

    // Sets the given keys; a null value removes its key.
    public void SetCustomProperties(Hashtable propertiesToSet)
    {
        foreach (KeyValuePair<object, object> pair in propertiesToSet)
        {
            if (pair.Value == null)
            {
                CustomProperties.Remove(pair.Key);
            }
            else
            {
                CustomProperties[pair.Key] = pair.Value;
            }
        }
    }
}
