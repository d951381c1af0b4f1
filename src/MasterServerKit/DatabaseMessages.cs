/*
 * Declares ids and payloads for player data: reading and setting named int and string properties,
 * purchases, experience, default cosmetics and the offers list. Int fields are cast to uint and
 * sent with WritePackedUInt32, a variable-length encoding, then cast back to int on reading. A
 * negative value such as -1 therefore travels as 4294967295 and arrives as -1. Strings are written
 * as they are. Classes holding int[] declare no Serialize of their own and leave their wire form
 * to MessageBase.
 */
using UnityEngine;
using UnityEngine.Networking;

namespace MasterServerKit
{
    public class DatabaseNetworkProtocol
    {
        /// <summary>
        /// The single-property ids come first, at 170 to 173.
        /// </summary>
        public static readonly short RequestIntProperty = 170;
        public static readonly short RequestStringProperty = 171;
        public static readonly short ResponseIntProperty = 172;
        public static readonly short ResponseStringProperty = 173;
        /// <summary>
        /// The ids from 5486 to 5498 run without gaps and sit well apart from the 170 to 173 range.
        /// </summary>
        public static readonly short BuyCoins = 5486;
        public static readonly short BuyItem = 5487;
        public static readonly short BuyBattlePass = 5488;
        public static readonly short AddXp = 5489;
        public static readonly short SetDefaultSkins = 5490;
        public static readonly short SetIntProperty = 5491;
        public static readonly short RequestAllIntProperty = 5492;
        public static readonly short ResponseAllIntProperty = 5493;
        public static readonly short RequestOffersProperty = 5494;
        public static readonly short ResponseOffersProperty = 5495;
        public static readonly short BuyItemPack1 = 5496;
        public static readonly short BuyItemPack2 = 5497;
        public static readonly short BuyItemPack3 = 5498;
    }

    public class RequestIntPropertyMessage : MessageBase
    {
        public string name;
        public int defaultValue;

        public override void Serialize(NetworkWriter writer)
        {
            writer.Write(name);
            // Packed encoding spends fewer bytes on small values, while a negative default takes
            // the full width after the uint cast.
            writer.WritePackedUInt32((uint) defaultValue);
        }

        public override void Deserialize(NetworkReader reader)
        {
            name = reader.ReadString();
            defaultValue = (int) reader.ReadPackedUInt32();
        }
    }
    
    public class SetIntPropertyMessage : MessageBase
    {
        public string name;
        public int newValue;
        public int defaultValue;

        public override void Serialize(NetworkWriter writer)
        {
            // The order is name, newValue, defaultValue, and Deserialize reads all three in the
            // same sequence.
            writer.Write(name);
            writer.WritePackedUInt32((uint) newValue);
            writer.WritePackedUInt32((uint) defaultValue);
        }

        public override void Deserialize(NetworkReader reader)
        {
            name = reader.ReadString();
            newValue = (int) reader.ReadPackedUInt32();
            defaultValue = (int) reader.ReadPackedUInt32();
        }
    }
    
    public class BuyItemPackMessage : MessageBase
    {
        /// <summary>
        /// This is the only field, and the message names no pack itself. Separate ids, BuyItemPack1
        /// to BuyItemPack3, exist for the three packs.
        /// </summary>
        public int defaultValue;
        public override void Serialize(NetworkWriter writer)
        {
            writer.WritePackedUInt32((uint) defaultValue);
        }

        public override void Deserialize(NetworkReader reader)
        {
            defaultValue = (int) reader.ReadPackedUInt32();
        }
    }
    
    /// <summary>
    /// BuyItemMessage, BuyBattlePassMessage, BuyCoinsMessage and AddXpMessage share one layout: two
    /// packed ints, newValue then defaultValue.
    /// </summary>
    public class BuyItemMessage : MessageBase
    {
        public int newValue;
        public int defaultValue;

        public override void Serialize(NetworkWriter writer)
        {
            writer.WritePackedUInt32((uint) newValue);
            writer.WritePackedUInt32((uint) defaultValue);
        }

        public override void Deserialize(NetworkReader reader)
        {
            newValue = (int) reader.ReadPackedUInt32();
            defaultValue = (int) reader.ReadPackedUInt32();
        }
    }
    
    public class BuyBattlePassMessage : MessageBase
    {
        public int newValue;
        public int defaultValue;

        public override void Serialize(NetworkWriter writer)
        {
            writer.WritePackedUInt32((uint) newValue);
            writer.WritePackedUInt32((uint) defaultValue);
        }

        public override void Deserialize(NetworkReader reader)
        {
            newValue = (int) reader.ReadPackedUInt32();
            defaultValue = (int) reader.ReadPackedUInt32();
        }
    } 
    
    public class BuyCoinsMessage : MessageBase
    {
        public int newValue;
        public int defaultValue;

        public override void Serialize(NetworkWriter writer)
        {
            writer.WritePackedUInt32((uint) newValue);
            writer.WritePackedUInt32((uint) defaultValue);
        }

        public override void Deserialize(NetworkReader reader)
        {
            newValue = (int) reader.ReadPackedUInt32();
            defaultValue = (int) reader.ReadPackedUInt32();
        }
    } 
    
    public class AddXpMessage : MessageBase
    {
        public int newValue;
        public int defaultValue;

        public override void Serialize(NetworkWriter writer)
        {
            writer.WritePackedUInt32((uint) newValue);
            writer.WritePackedUInt32((uint) defaultValue);
        }

        public override void Deserialize(NetworkReader reader)
        {
            newValue = (int) reader.ReadPackedUInt32();
            defaultValue = (int) reader.ReadPackedUInt32();
        }
    }
    
    public class SetDefaultSkinsMessage : MessageBase
    {
        public int skin;
        public int weapon;
        public int complement;
        public int trail;
        public int defaultValue;

        public override void Serialize(NetworkWriter writer)
        {
            // Five packed ints are sent in the order skin, weapon, complement, trail,
            // defaultValue.
            writer.WritePackedUInt32((uint) skin);
            writer.WritePackedUInt32((uint) weapon);
            writer.WritePackedUInt32((uint) complement);
            writer.WritePackedUInt32((uint) trail);
            writer.WritePackedUInt32((uint) defaultValue);
        }

        public override void Deserialize(NetworkReader reader)
        {
            skin = (int) reader.ReadPackedUInt32();
            weapon = (int) reader.ReadPackedUInt32();
            complement = (int) reader.ReadPackedUInt32();
            trail = (int) reader.ReadPackedUInt32();
            defaultValue = (int) reader.ReadPackedUInt32();
        }
    }

    public class RequestAllIntPropertyMessage : MessageBase
    {
        /// <summary>
        /// There is no Serialize override, so how this array is sent is left to MessageBase, as
        /// with the other int[] messages below.
        /// </summary>
        public int[] defaultValue;
    }
    
    public class RequestOffersPropertyMessage : MessageBase
    {
        public int[] defaultValue;
    }

    public class ResponseAllIntPropertyMessage : MessageBase
    {
        public int[] values;
    }
    
    public class ResponseOffersPropertyMessage : MessageBase
    {
        public int[] values;
    }

    public class RequestStringPropertyMessage : MessageBase
    {
        public string name;
        public string defaultValue;

        public override void Serialize(NetworkWriter writer)
        {
            // Both strings are written in order and read back in the same order.
            writer.Write(name);
            writer.Write(defaultValue);
        }

        public override void Deserialize(NetworkReader reader)
        {
            name = reader.ReadString();
            defaultValue = reader.ReadString();
        }
    }

    public class ResponseIntPropertyMessage : MessageBase
    {
        public int value;

        public override void Serialize(NetworkWriter writer)
        {
            // This uses the same packed encoding as the request side, so a negative value survives
            // the uint cast round trip.
            writer.WritePackedUInt32((uint) value);
        }

        public override void Deserialize(NetworkReader reader)
        {
            value = (int) reader.ReadPackedUInt32();
        }
    }

    public class ResponseStringPropertyMessage : MessageBase
    {
        public string value;

        public override void Serialize(NetworkWriter writer)
        {
            // String answers go as a plain string, not packed.
            writer.Write(value);
        }

        public override void Deserialize(NetworkReader reader)
        {
            value = reader.ReadString();
        }
    }

}
