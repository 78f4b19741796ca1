/*
 * Everything the server returns on login: session key, player and friends, Facebook link, client
 * variables, wheel economy, wheel data and tutorial, any stored attack or steal, and a special
 * offer.
 */
using System.Collections.Generic;
using PirateKings.Assets.Scripts.Web_Service.ServerObjects.Wheel;
using PirateKings.Framework.DataTypes.Store;
using Web_Service.ServerObjects.Responses;

public class LoginResponse : ServerResponse
{
    public string Key { get; set; }
    public SimplePlayer PlayerMetaData { get; set; }
    public bool IsConnectedToFacebook { get; set; }
    public List<SimplePlayer> Friends { get; set; }
    public ClientABVariables Variables { get; set; }
    public WheelEconomy WheelEconomy { get; set; }
    public WheelsData WheelsData { get; set; }
    public WheelTutorial WheelTutorial { get; set; }
    /// <summary>
    /// MainGameContext checks this for null and resumes it after login when its slot is an attack.
    /// </summary>
    public SpinWheelResponse StoredAttackOrSteal { get; set; }
    public SpecialOfferBundleData SpecialOffer { get; set; }
}
