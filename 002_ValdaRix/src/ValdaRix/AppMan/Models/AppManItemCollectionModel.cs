/*
 * Serializable abstract base for item collections, requiring each subclass to express its contents
 * as a string-keyed dictionary.
 */
using System;
using System.Collections.Generic;
using Invert.Core;

using Invert.IOC;
using Invert.StateMachine;
using Invert.MVVM;
using Invert.Data;
using Invert.Json;
using UnityEngine;

namespace ValdaRix.AppMan.Models
{
	[Serializable]
	public abstract class AppManItemCollectionModel
	{

        /// <summary>
        /// Keys and values are chosen entirely by each subclass; the base fixes no layout.
        /// </summary>
        public abstract Dictionary<string, object> ToDictionary();
 
	}
}
