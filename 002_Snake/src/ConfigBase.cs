/*
 * Base record whose integer id is the dictionary key each table's Init uses.
 */
using UnityEngine;

public class ConfigBase
{
    public int id;
}
