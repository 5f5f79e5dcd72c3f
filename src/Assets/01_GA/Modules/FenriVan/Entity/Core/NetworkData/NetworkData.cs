/*
 * Defines attributes that tag synced properties with a byte id. NetworkData is an abstract base
 * with a dirty flag and a reflection query over its own properties.
 */
using System;
using System.Linq;
using System.Reflection;

using UnityEngine;

namespace GA.Entity
{
    public class NetworkSyncVar : Attribute
    {
        public byte Id { get; private set;}

		public NetworkSyncVar(byte id)
		{
            Id = id;
		}

    }

    public class NetworkSync:  Attribute
    {
        
    }

    public abstract class NetworkData
    {
        public bool Dirty { get; set; }

        public void SetDirty()
        {
            Dirty = true;
        }

        public void Der()
        {
            var thisType = GetType ();

            // Selects the public properties of the runtime type that carry NetworkSyncVar,
            // counting inherited attribute declarations.
            var netSyncVar = 
                from p in thisType.GetProperties()
                select new{
                    p, attrs = p.GetCustomAttributes(typeof (NetworkSyncVar), true)
                } into a
                    where (a.attrs.Length != 0)
                select a.p;
        }
    }
}
