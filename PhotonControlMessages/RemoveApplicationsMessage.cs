/*
 * Holds a list of string ids as a message that reads and writes itself through Thrift protocol
 * calls, so it can be sent over any TProtocol. ReadAsync fills Ids from field 1, and WriteAsync
 * emits it under the same id and list-of-string type, so both sides must agree for data to
 * round-trip. DeepCopy, GetHashCode and ToString all work off the single Ids list and skip it when
 * it is null.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Protocol.Entities;
using Thrift.Protocol.Utilities;
using Thrift.Transport;
using Thrift.Transport.Client;
using Thrift.Transport.Server;
using Thrift.Processor;


#pragma warning disable IDE0079  // remove unnecessary pragmas
#pragma warning disable IDE0017  // object init can be simplified
#pragma warning disable IDE0028  // collection init can be simplified
#pragma warning disable IDE1006  // parts of the code use IDL spelling
#pragma warning disable IDE0083  // pattern matching "that is not SomeType" requires net5.0 but we still support earlier versions

namespace Photon.DataChannel.Messages
{
  public class RemoveApplicationsMessage : TBase, TUnionBase
  {

    /// <summary>
    /// Field 1 on the wire. ReadAsync throws if it is absent, while WriteAsync leaves it out when
    /// this property is null.
    /// </summary>
    public List<string> Ids { get; set; }

    public RemoveApplicationsMessage()
    {
    }

    public RemoveApplicationsMessage(List<string> ids) : this()
    {
      this.Ids = ids;
    }

    /// <summary>
    /// Builds a new message whose Ids is a separate list made by the DeepCopy extension. A null Ids
    /// stays null in the copy.
    /// </summary>
    public RemoveApplicationsMessage DeepCopy()
    {
      var tmp140 = new RemoveApplicationsMessage();
      if((Ids != null))
      {
        tmp140.Ids = this.Ids.DeepCopy();
      }
      return tmp140;
    }

    public async global::System.Threading.Tasks.Task ReadAsync(TProtocol iprot, CancellationToken cancellationToken)
    {
      // The depth counter is lowered in the finally block, so it stays balanced even when reading
      // throws.
      iprot.IncrementRecursionDepth();
      try
      {
        bool isset_ids = false;
        TField field;
        await iprot.ReadStructBeginAsync(cancellationToken);
        while (true)
        {
          field = await iprot.ReadFieldBeginAsync(cancellationToken);
          if (field.Type == TType.Stop) { 
            break;
          }
          switch (field.ID)
          {
            case 1:
              // A field 1 of any other type is skipped and not counted, so the message then fails
              // the required check after the loop.
              if (field.Type == TType.List) {
                {
                  TList _list143 = await iprot.ReadListBeginAsync(cancellationToken);
                  // The list is presized to the count from the list header, and that many strings
                  // are read in order.
                  Ids = new List<string>(_list143.Count);
                  for(int _i144 = 0; _i144 < _list143.Count; ++_i144)
                  {
                    string _elem145;
                    _elem145 = await iprot.ReadStringAsync(cancellationToken);
                    Ids.Add(_elem145);
                  }
                  await iprot.ReadListEndAsync(cancellationToken);
                }
                isset_ids = true;
              } else { 
                await TProtocolUtil.SkipAsync(iprot, field.Type, cancellationToken);
              }
              break;
            default: 
              // Unknown field ids are skipped, so extra fields from a sender do not stop the read.
              await TProtocolUtil.SkipAsync(iprot, field.Type, cancellationToken);
              break;
          }

          await iprot.ReadFieldEndAsync(cancellationToken);
        }

        await iprot.ReadStructEndAsync(cancellationToken);
        // Reaching the stop field without a valid field 1 raises INVALID_DATA.
        if (!isset_ids)
          throw new TProtocolException(TProtocolException.INVALID_DATA);
      }
      finally
      {
        iprot.DecrementRecursionDepth();
      }
    }

    public async global::System.Threading.Tasks.Task WriteAsync(TProtocol oprot, CancellationToken cancellationToken)
    {
      oprot.IncrementRecursionDepth();
      try
      {
        var tmp146 = new TStruct("RemoveApplicationsMessage");
        await oprot.WriteStructBeginAsync(tmp146, cancellationToken);
        var tmp147 = new TField();
        if((Ids != null))
        {
          tmp147.Name = "ids";
          tmp147.Type = TType.List;
          tmp147.ID = 1;
          await oprot.WriteFieldBeginAsync(tmp147, cancellationToken);
          // The list header carries element type String and Ids.Count, which ReadAsync uses to
          // size and read the list.
          await oprot.WriteListBeginAsync(new TList(TType.String, Ids.Count), cancellationToken);
          {
            foreach (string _iter148 in Ids)
            {
              await oprot.WriteStringAsync(_iter148, cancellationToken);
            }
            await oprot.WriteListEndAsync(cancellationToken);
          }
          await oprot.WriteFieldEndAsync(cancellationToken);
        }
        // The stop field ends the struct, and ReadAsync's loop breaks on it.
        await oprot.WriteFieldStopAsync(cancellationToken);
        await oprot.WriteStructEndAsync(cancellationToken);
      }
      finally
      {
        oprot.DecrementRecursionDepth();
      }
    }

    public override bool Equals(object that)
    {
      if (!(that is RemoveApplicationsMessage other)) return false;
      if (ReferenceEquals(this, other)) return true;
      return TCollections.Equals(Ids, other.Ids);
    }

    /// <summary>
    /// Seeds 157 and mixes in the list hash only when it is present. A null Ids gives 157;
    /// otherwise the result is 157*397 = 62329 plus the list hash, with overflow allowed by
    /// unchecked.
    /// </summary>
    public override int GetHashCode() {
      int hashcode = 157;
      unchecked {
        if((Ids != null))
        {
          hashcode = (hashcode * 397) + TCollections.GetHashCode(Ids);
        }
      }
      return hashcode;
    }

    public override string ToString()
    {
      // A null Ids yields just "RemoveApplicationsMessage()".
      var tmp149 = new StringBuilder("RemoveApplicationsMessage(");
      if((Ids != null))
      {
        tmp149.Append("Ids: ");
        Ids.ToString(tmp149);
      }
      tmp149.Append(')');
      return tmp149.ToString();
    }

  }

}
