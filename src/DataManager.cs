using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The config tables: table Config/(row type name) is read from Resources once, a JSON object keyed by id.
/// </summary>
public class DataManager
{
    public static DataManager Instance = new DataManager();

    private Dictionary<Type, object> tables = new Dictionary<Type, object>();

    /// <summary>
    /// Null for an id that the table does not have.
    /// </summary>
    public T GetData<T>(int id) where T : class
    {
        object table;
        if (!tables.TryGetValue(typeof(T), out table))
        {
            TextAsset asset = Resources.Load<TextAsset>("Config/" + typeof(T).Name);
            table = JsonConvert.DeserializeObject<Dictionary<int, T>>(asset.text);
            tables.Add(typeof(T), table);
        }
        T row;
        ((Dictionary<int, T>)table).TryGetValue(id, out row);
        return row;
    }
}
