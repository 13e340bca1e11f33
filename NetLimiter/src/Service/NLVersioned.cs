/*
 * Gives a serialisable, cloneable object a string Id and a revision number, with T naming the
 * derived type so that clones come back typed.
 */
using Newtonsoft.Json;
using System;
using System.Runtime.Serialization;
using CoreLib;

namespace NetLimiter.Service
{
  [DataContract, Serializable]
  public class NLVersioned<T> where T : NLVersioned<T>
  {
    const int MaxIdLength = 38;

    [DataMember(Name = "Id")]
    internal string _id;
    [DataMember(Name = "Revision")]
    internal uint _revision;

    public string Id { get { return _id; } }
    public uint Revision { get { return _revision; } }

    protected NLVersioned()
    {
      InitId();
    }

    [OnDeserialized]
    void OnDeserialized(StreamingContext context)
    {
      InitId();
    }

    /// <summary>
    /// Runs after construction and after deserialisation. A missing Id becomes a new lowercase GUID
    /// string of 36 characters, and a supplied Id longer than 38 characters throws.
    /// </summary>
    internal void InitId()
    {
      if (_id != null)
      {
        if (_id.Length > MaxIdLength)
          throw new Exception("Id too long: " + _id);
      }
      else
      {
        _id = Guid.NewGuid().ToString().ToLower();
      }
    }

    public virtual T Clone()
    {
      return (T)ObjectCloner.BinaryClone(this);
    }

    /// <summary>
    /// Clears the Id so that InitId assigns a new GUID, and resets the revision to 0, so the copy
    /// reads as a new item.
    /// </summary>
    public T CloneAsNew()
    {
      var cln = Clone();
      cln._id = null;
      cln.InitId();
      cln._revision = 0;
      return cln;
    }

    public bool IsCloneOf(T other)
    {
      return ObjectCloner.IsBinaryClone(this, other);
    }
  }
}
