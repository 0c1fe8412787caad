/*
 * Describes a logon form request as a Thrift struct of six fields: whether an active console
 * session exists, the list of disconnected WinlogonSession values, an optional active session,
 * default local user names, and two logon-method switches. The optional members keep their values
 * in private fields and record assignment in the __isset flags raised by their setters. DeepCopy,
 * WriteAsync, Equals, GetHashCode and ToString all consult those flags, so an optional member
 * counts as present only once it has been assigned. ReadAsync fills the properties from field ids
 * 1 to 6 and demands ids 1 and 3, and WriteAsync emits the fields in the same id order. Nested
 * WinlogonSession values are read, written and copied through their own methods.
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
  public class RequestDisplayLogonFormMessage : TBase, TUnionBase
  {
    /// <summary>
    /// Backing fields for the four optional members. Assign them through the properties so the
    /// matching __isset flag stays in step.
    /// </summary>
    private WinlogonSession _activeConsoleSession;
    private List<string> _defaultLocalUsers;
    private bool _passwordLogonEnabled;
    private bool _smartCardLogonEnabled;

    /// <summary>
    /// Field 1 is required on read and always written. It has no __isset flag, so a default false
    /// is still sent.
    /// </summary>
    public bool HasActiveConsoleSession { get; set; }

    public WinlogonSession ActiveConsoleSession
    {
      get
      {
        return _activeConsoleSession;
      }
      set
      {
        // The flag is raised even when the value assigned is null. WriteAsync, GetHashCode and
        // ToString also need a non-null value, but Equals compares the values whenever the flag is
        // set, null included.
        __isset.activeConsoleSession = true;
        this._activeConsoleSession = value;
      }
    }

    /// <summary>
    /// Field 3 is required on read but is written only when non-null.
    /// </summary>
    public List<WinlogonSession> DisconnectedSessions { get; set; }

    public List<string> DefaultLocalUsers
    {
      get
      {
        return _defaultLocalUsers;
      }
      set
      {
        __isset.defaultLocalUsers = true;
        this._defaultLocalUsers = value;
      }
    }

    public bool PasswordLogonEnabled
    {
      get
      {
        return _passwordLogonEnabled;
      }
      set
      {
        // Assigning false still sets the flag, so an explicit false is written, whereas a value
        // that was never assigned is left off the wire.
        __isset.passwordLogonEnabled = true;
        this._passwordLogonEnabled = value;
      }
    }

    public bool SmartCardLogonEnabled
    {
      get
      {
        return _smartCardLogonEnabled;
      }
      set
      {
        __isset.smartCardLogonEnabled = true;
        this._smartCardLogonEnabled = value;
      }
    }


    /// <summary>
    /// A public mutable struct of presence flags, one per optional member. Clearing a flag directly
    /// makes WriteAsync drop that field without changing its stored value.
    /// </summary>
    public Isset __isset;
    public struct Isset {
      public bool activeConsoleSession;
      public bool defaultLocalUsers;
      public bool passwordLogonEnabled;
      public bool smartCardLogonEnabled;
    }

    public RequestDisplayLogonFormMessage()
    {
    }

    /// <summary>
    /// Takes only the two members ReadAsync requires, and the optional ones start unset.
    /// </summary>
    public RequestDisplayLogonFormMessage(bool hasActiveConsoleSession, List<WinlogonSession> disconnectedSessions) : this()
    {
      this.HasActiveConsoleSession = hasActiveConsoleSession;
      this.DisconnectedSessions = disconnectedSessions;
    }

    /// <summary>
    /// Optional values are copied through their setters, which raise the copy's flags. Each flag is
    /// then copied explicitly so an unset or null member keeps its exact state. For example, an
    /// ActiveConsoleSession with its flag set and a null value leaves the copy with the flag set
    /// and no value.
    /// </summary>
    public RequestDisplayLogonFormMessage DeepCopy()
    {
      var tmp26 = new RequestDisplayLogonFormMessage();
      tmp26.HasActiveConsoleSession = this.HasActiveConsoleSession;
      if((ActiveConsoleSession != null) && __isset.activeConsoleSession)
      {
        tmp26.ActiveConsoleSession = this.ActiveConsoleSession.DeepCopy();
      }
      tmp26.__isset.activeConsoleSession = this.__isset.activeConsoleSession;
      if((DisconnectedSessions != null))
      {
        tmp26.DisconnectedSessions = this.DisconnectedSessions.DeepCopy();
      }
      if((DefaultLocalUsers != null) && __isset.defaultLocalUsers)
      {
        tmp26.DefaultLocalUsers = this.DefaultLocalUsers.DeepCopy();
      }
      tmp26.__isset.defaultLocalUsers = this.__isset.defaultLocalUsers;
      if(__isset.passwordLogonEnabled)
      {
        tmp26.PasswordLogonEnabled = this.PasswordLogonEnabled;
      }
      tmp26.__isset.passwordLogonEnabled = this.__isset.passwordLogonEnabled;
      if(__isset.smartCardLogonEnabled)
      {
        tmp26.SmartCardLogonEnabled = this.SmartCardLogonEnabled;
      }
      tmp26.__isset.smartCardLogonEnabled = this.__isset.smartCardLogonEnabled;
      return tmp26;
    }

    public async global::System.Threading.Tasks.Task ReadAsync(TProtocol iprot, CancellationToken cancellationToken)
    {
      // The depth is raised around the whole read, including the nested WinlogonSession reads, and
      // lowered in finally so it stays balanced on errors.
      iprot.IncrementRecursionDepth();
      try
      {
        // Only the two required fields need local tracking. The optional ones raise their __isset
        // flags through the setters during the read.
        bool isset_hasActiveConsoleSession = false;
        bool isset_disconnectedSessions = false;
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
              if (field.Type == TType.Bool) {
                HasActiveConsoleSession = await iprot.ReadBoolAsync(cancellationToken);
                isset_hasActiveConsoleSession = true;
              } else { 
                await TProtocolUtil.SkipAsync(iprot, field.Type, cancellationToken);
              }
              break;
            case 2:
              if (field.Type == TType.Struct) {
                // The new WinlogonSession is assigned before it is read, so the flag is set and
                // the object attached even if its own read then throws.
                ActiveConsoleSession = new WinlogonSession();
                await ActiveConsoleSession.ReadAsync(iprot, cancellationToken);
              } else { 
                await TProtocolUtil.SkipAsync(iprot, field.Type, cancellationToken);
              }
              break;
            case 3:
              if (field.Type == TType.List) {
                {
                  TList _list27 = await iprot.ReadListBeginAsync(cancellationToken);
                  // Each element is a fresh WinlogonSession that reads its own struct from the
                  // stream, in list order.
                  DisconnectedSessions = new List<WinlogonSession>(_list27.Count);
                  for(int _i28 = 0; _i28 < _list27.Count; ++_i28)
                  {
                    WinlogonSession _elem29;
                    _elem29 = new WinlogonSession();
                    await _elem29.ReadAsync(iprot, cancellationToken);
                    DisconnectedSessions.Add(_elem29);
                  }
                  await iprot.ReadListEndAsync(cancellationToken);
                }
                isset_disconnectedSessions = true;
              } else { 
                await TProtocolUtil.SkipAsync(iprot, field.Type, cancellationToken);
              }
              break;
            case 4:
              if (field.Type == TType.List) {
                {
                  TList _list30 = await iprot.ReadListBeginAsync(cancellationToken);
                  // Field 4 is optional, so no local flag is set here. A missing list leaves
                  // DefaultLocalUsers and its flag as they were.
                  DefaultLocalUsers = new List<string>(_list30.Count);
                  for(int _i31 = 0; _i31 < _list30.Count; ++_i31)
                  {
                    string _elem32;
                    _elem32 = await iprot.ReadStringAsync(cancellationToken);
                    DefaultLocalUsers.Add(_elem32);
                  }
                  await iprot.ReadListEndAsync(cancellationToken);
                }
              } else { 
                await TProtocolUtil.SkipAsync(iprot, field.Type, cancellationToken);
              }
              break;
            case 5:
              if (field.Type == TType.Bool) {
                PasswordLogonEnabled = await iprot.ReadBoolAsync(cancellationToken);
              } else { 
                await TProtocolUtil.SkipAsync(iprot, field.Type, cancellationToken);
              }
              break;
            case 6:
              if (field.Type == TType.Bool) {
                SmartCardLogonEnabled = await iprot.ReadBoolAsync(cancellationToken);
              } else { 
                await TProtocolUtil.SkipAsync(iprot, field.Type, cancellationToken);
              }
              break;
            // Unknown field ids are skipped, so extra fields from a sender do not stop the read.
            default: 
              await TProtocolUtil.SkipAsync(iprot, field.Type, cancellationToken);
              break;
          }

          await iprot.ReadFieldEndAsync(cancellationToken);
        }

        await iprot.ReadStructEndAsync(cancellationToken);
        // Both required checks run after the stop field. A struct missing field 1 or field 3, or
        // carrying either with the wrong type, fails with INVALID_DATA.
        if (!isset_hasActiveConsoleSession)
          throw new TProtocolException(TProtocolException.INVALID_DATA);
        if (!isset_disconnectedSessions)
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
        var tmp33 = new TStruct("RequestDisplayLogonFormMessage");
        await oprot.WriteStructBeginAsync(tmp33, cancellationToken);
        // One TField header is reused for every field, with its name, type and id reset before
        // each write.
        var tmp34 = new TField();
        tmp34.Name = "hasActiveConsoleSession";
        tmp34.Type = TType.Bool;
        tmp34.ID = 1;
        await oprot.WriteFieldBeginAsync(tmp34, cancellationToken);
        await oprot.WriteBoolAsync(HasActiveConsoleSession, cancellationToken);
        await oprot.WriteFieldEndAsync(cancellationToken);
        // The struct is written only when the value is non-null and the flag is set, matching the
        // checks in DeepCopy, GetHashCode and ToString.
        if((ActiveConsoleSession != null) && __isset.activeConsoleSession)
        {
          tmp34.Name = "activeConsoleSession";
          tmp34.Type = TType.Struct;
          tmp34.ID = 2;
          await oprot.WriteFieldBeginAsync(tmp34, cancellationToken);
          await ActiveConsoleSession.WriteAsync(oprot, cancellationToken);
          await oprot.WriteFieldEndAsync(cancellationToken);
        }
        // Written only when non-null, as a list header of type Struct with the count, followed by
        // each session's own struct.
        if((DisconnectedSessions != null))
        {
          tmp34.Name = "disconnectedSessions";
          tmp34.Type = TType.List;
          tmp34.ID = 3;
          await oprot.WriteFieldBeginAsync(tmp34, cancellationToken);
          await oprot.WriteListBeginAsync(new TList(TType.Struct, DisconnectedSessions.Count), cancellationToken);
          {
            foreach (WinlogonSession _iter35 in DisconnectedSessions)
            {
              await _iter35.WriteAsync(oprot, cancellationToken);
            }
            await oprot.WriteListEndAsync(cancellationToken);
          }
          await oprot.WriteFieldEndAsync(cancellationToken);
        }
        if((DefaultLocalUsers != null) && __isset.defaultLocalUsers)
        {
          tmp34.Name = "defaultLocalUsers";
          tmp34.Type = TType.List;
          tmp34.ID = 4;
          await oprot.WriteFieldBeginAsync(tmp34, cancellationToken);
          await oprot.WriteListBeginAsync(new TList(TType.String, DefaultLocalUsers.Count), cancellationToken);
          {
            foreach (string _iter36 in DefaultLocalUsers)
            {
              await oprot.WriteStringAsync(_iter36, cancellationToken);
            }
            await oprot.WriteListEndAsync(cancellationToken);
          }
          await oprot.WriteFieldEndAsync(cancellationToken);
        }
        // Booleans need only the flag, since they cannot be null.
        if(__isset.passwordLogonEnabled)
        {
          tmp34.Name = "passwordLogonEnabled";
          tmp34.Type = TType.Bool;
          tmp34.ID = 5;
          await oprot.WriteFieldBeginAsync(tmp34, cancellationToken);
          await oprot.WriteBoolAsync(PasswordLogonEnabled, cancellationToken);
          await oprot.WriteFieldEndAsync(cancellationToken);
        }
        if(__isset.smartCardLogonEnabled)
        {
          tmp34.Name = "smartCardLogonEnabled";
          tmp34.Type = TType.Bool;
          tmp34.ID = 6;
          await oprot.WriteFieldBeginAsync(tmp34, cancellationToken);
          await oprot.WriteBoolAsync(SmartCardLogonEnabled, cancellationToken);
          await oprot.WriteFieldEndAsync(cancellationToken);
        }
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
      if (!(that is RequestDisplayLogonFormMessage other)) return false;
      if (ReferenceEquals(this, other)) return true;
      // For each optional member the flags must match first, and the values are compared only when
      // the flag is set. An unset false and an assigned false are therefore unequal. The lists are
      // compared through TCollections.Equals.
      return System.Object.Equals(HasActiveConsoleSession, other.HasActiveConsoleSession)
        && ((__isset.activeConsoleSession == other.__isset.activeConsoleSession) && ((!__isset.activeConsoleSession) || (System.Object.Equals(ActiveConsoleSession, other.ActiveConsoleSession))))
        && TCollections.Equals(DisconnectedSessions, other.DisconnectedSessions)
        && ((__isset.defaultLocalUsers == other.__isset.defaultLocalUsers) && ((!__isset.defaultLocalUsers) || (TCollections.Equals(DefaultLocalUsers, other.DefaultLocalUsers))))
        && ((__isset.passwordLogonEnabled == other.__isset.passwordLogonEnabled) && ((!__isset.passwordLogonEnabled) || (System.Object.Equals(PasswordLogonEnabled, other.PasswordLogonEnabled))))
        && ((__isset.smartCardLogonEnabled == other.__isset.smartCardLogonEnabled) && ((!__isset.smartCardLogonEnabled) || (System.Object.Equals(SmartCardLogonEnabled, other.SmartCardLogonEnabled))));
    }

    /// <summary>
    /// Seeds 157 and multiplies by 397 before adding each present member, unchecked so overflow
    /// wraps. HasActiveConsoleSession always contributes. With it true and nothing else present,
    /// the result is 157*397 + 1 = 62330.
    /// </summary>
    public override int GetHashCode() {
      int hashcode = 157;
      unchecked {
        hashcode = (hashcode * 397) + HasActiveConsoleSession.GetHashCode();
        if((ActiveConsoleSession != null) && __isset.activeConsoleSession)
        {
          hashcode = (hashcode * 397) + ActiveConsoleSession.GetHashCode();
        }
        if((DisconnectedSessions != null))
        {
          hashcode = (hashcode * 397) + TCollections.GetHashCode(DisconnectedSessions);
        }
        if((DefaultLocalUsers != null) && __isset.defaultLocalUsers)
        {
          hashcode = (hashcode * 397) + TCollections.GetHashCode(DefaultLocalUsers);
        }
        if(__isset.passwordLogonEnabled)
        {
          hashcode = (hashcode * 397) + PasswordLogonEnabled.GetHashCode();
        }
        if(__isset.smartCardLogonEnabled)
        {
          hashcode = (hashcode * 397) + SmartCardLogonEnabled.GetHashCode();
        }
      }
      return hashcode;
    }

    public override string ToString()
    {
      // HasActiveConsoleSession is always printed first, so each later part begins with a comma
      // and space.
      var tmp37 = new StringBuilder("RequestDisplayLogonFormMessage(");
      tmp37.Append("HasActiveConsoleSession: ");
      HasActiveConsoleSession.ToString(tmp37);
      if((ActiveConsoleSession != null) && __isset.activeConsoleSession)
      {
        tmp37.Append(", ActiveConsoleSession: ");
        ActiveConsoleSession.ToString(tmp37);
      }
      if((DisconnectedSessions != null))
      {
        tmp37.Append(", DisconnectedSessions: ");
        DisconnectedSessions.ToString(tmp37);
      }
      if((DefaultLocalUsers != null) && __isset.defaultLocalUsers)
      {
        tmp37.Append(", DefaultLocalUsers: ");
        DefaultLocalUsers.ToString(tmp37);
      }
      if(__isset.passwordLogonEnabled)
      {
        tmp37.Append(", PasswordLogonEnabled: ");
        PasswordLogonEnabled.ToString(tmp37);
      }
      if(__isset.smartCardLogonEnabled)
      {
        tmp37.Append(", SmartCardLogonEnabled: ");
        SmartCardLogonEnabled.ToString(tmp37);
      }
      tmp37.Append(')');
      return tmp37.ToString();
    }

  }

}
