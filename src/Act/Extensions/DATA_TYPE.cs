/*
 * Lists the value kinds a stored setting entry can declare.
 */
using UnityEngine;

namespace Act.Extensions
{
    /// <summary>
    /// データ情報型
    /// </summary>
    public enum DATA_TYPE
    {
        STRING,

        INT,

        FLOAT,

        BOOL
    }
}
