/*
 * Holds one message sent from the data channel server to a client: a required MessageType plus up
 * to twenty-four optional nested message structs, each paired with a bool in __isset, and moves it
 * to and from a Thrift TProtocol. Property setters store a value and raise its flag. ReadAsync
 * fills the properties through those setters as it walks field IDs 1 to 25. WriteAsync, DeepCopy,
 * GetHashCode and ToString treat a nested message as present only when its flag is raised and its
 * value is non-null; Equals compares the flags first and then the values. No member here lowers a
 * flag or stops more than one nested message from being set at once, so callers decide which ones
 * a message carries.
 */
using System;
using System.Linq;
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


namespace Photon.DataChannel.Messages
{
  /// <summary>
  /// Base struct for all messages send from data channel server to client
  /// </summary>
  public class ServerMessage : TBase, TUnionBase
  {
    /// <summary>
    /// Backing fields for the nested messages, all null on a new object. Each one pairs with the
    /// same-named bool in Isset. Only the property setters raise that bool, so writing these fields
    /// directly would leave a value that WriteAsync, DeepCopy, GetHashCode and ToString all ignore.
    /// </summary>
    private NotificationMessage _notificationMessage;
    private UpdateWindowsMessage _updateWindowsMessage;
    private SwitchWindowMessage _switchWindowMessage;
    private LaunchAppMessage _launchAppMessage;
    private GetWindowsMessage _getWindowsMessage;
    private SwitchUserModeMessage _switchUserModeMessage;
    private GetUserModeMessage _getUserModeMessage;
    private GetImageBuilderCredentialsMessage _getImageBuilderCredentialsMessage;
    private SetStorageOAuthCredentialsMessage _setStorageOAuthCredentialsMessage;
    private SetS3DriveInformationMessage _setS3DriveInformationMessage;
    private RequestDisplayLogonFormMessage _requestDisplayLogonFormMessage;
    private LogonMessage _logonMessage;
    private LogonResultMessage _logonResultMessage;
    private SwitchUserMessage _switchUserMessage;
    private AddApplicationsMessage _addApplicationsMessage;
    private RemoveApplicationsMessage _removeApplicationsMessage;
    private ClearApplicationsMessage _clearApplicationsMessage;
    private NotifyUserProfileLoadStatusMessage _notifyUserProfileLoadStatusMessage;
    private GetSupportedRegionalSettingsMessage _getSupportedRegionalSettingsMessage;
    private SetRegionalSettingsMessage _setRegionalSettingsMessage;
    private NotifyLifecycleHookStatusMessage _notifyLifecycleHookStatusMessage;
    private NotifyAppBlockStatusMessage _notifyAppBlockStatusMessage;
    private GetUserLogonCertificateMessage _getUserLogonCertificateMessage;
    private NotifyAppsDeploymentStatusMessage _notifyAppsDeploymentStatusMessage;

    /// <summary>
    /// Type of message
    /// 
    /// <seealso cref="ServerMessageType"/>
    /// </summary>
    public ServerMessageType MessageType { get; set; }

    /// <summary>
    /// Carried as field ID 2 of wire type Struct. The setter raises __isset.notificationMessage
    /// even when given null, and a later null assignment does not lower it, so a raised flag alone
    /// does not prove a value is present.
    /// </summary>
    public NotificationMessage NotificationMessage
    {
      get
      {
        return _notificationMessage;
      }
      set
      {
        __isset.notificationMessage = true;
        this._notificationMessage = value;
      }
    }

    /// <summary>
    /// Field ID 3 on the wire. Assigning it raises __isset.updateWindowsMessage, which is what
    /// makes WriteAsync and DeepCopy pick it up.
    /// </summary>
    public UpdateWindowsMessage UpdateWindowsMessage
    {
      get
      {
        return _updateWindowsMessage;
      }
      set
      {
        __isset.updateWindowsMessage = true;
        this._updateWindowsMessage = value;
      }
    }

    /// <summary>
    /// Field ID 4 on the wire. Its flag is __isset.switchWindowMessage, and it is raised on every
    /// assignment, null included.
    /// </summary>
    public SwitchWindowMessage SwitchWindowMessage
    {
      get
      {
        return _switchWindowMessage;
      }
      set
      {
        __isset.switchWindowMessage = true;
        this._switchWindowMessage = value;
      }
    }

    /// <summary>
    /// Field ID 5 on the wire. ReadAsync assigns a fresh instance here before reading into it, so
    /// the flag rises even if that nested read fails.
    /// </summary>
    public LaunchAppMessage LaunchAppMessage
    {
      get
      {
        return _launchAppMessage;
      }
      set
      {
        __isset.launchAppMessage = true;
        this._launchAppMessage = value;
      }
    }

    /// <summary>
    /// Field ID 6 on the wire. Its flag is __isset.getWindowsMessage.
    /// </summary>
    public GetWindowsMessage GetWindowsMessage
    {
      get
      {
        return _getWindowsMessage;
      }
      set
      {
        __isset.getWindowsMessage = true;
        this._getWindowsMessage = value;
      }
    }

    /// <summary>
    /// Field ID 7 on the wire. Its flag is __isset.switchUserModeMessage, raised by the setter.
    /// </summary>
    public SwitchUserModeMessage SwitchUserModeMessage
    {
      get
      {
        return _switchUserModeMessage;
      }
      set
      {
        __isset.switchUserModeMessage = true;
        this._switchUserModeMessage = value;
      }
    }

    /// <summary>
    /// Field ID 8 on the wire. Its flag is __isset.getUserModeMessage.
    /// </summary>
    public GetUserModeMessage GetUserModeMessage
    {
      get
      {
        return _getUserModeMessage;
      }
      set
      {
        __isset.getUserModeMessage = true;
        this._getUserModeMessage = value;
      }
    }

    /// <summary>
    /// Field ID 9 on the wire. Its flag is __isset.getImageBuilderCredentialsMessage. ToString
    /// includes this value whenever it is present, so anything it carries appears in the dump.
    /// </summary>
    public GetImageBuilderCredentialsMessage GetImageBuilderCredentialsMessage
    {
      get
      {
        return _getImageBuilderCredentialsMessage;
      }
      set
      {
        __isset.getImageBuilderCredentialsMessage = true;
        this._getImageBuilderCredentialsMessage = value;
      }
    }

    /// <summary>
    /// Field ID 10 on the wire. Its flag is __isset.setStorageOAuthCredentialsMessage. Like every
    /// nested value, it shows up in ToString output when present.
    /// </summary>
    public SetStorageOAuthCredentialsMessage SetStorageOAuthCredentialsMessage
    {
      get
      {
        return _setStorageOAuthCredentialsMessage;
      }
      set
      {
        __isset.setStorageOAuthCredentialsMessage = true;
        this._setStorageOAuthCredentialsMessage = value;
      }
    }

    /// <summary>
    /// Field ID 11 on the wire. Its flag is __isset.setS3DriveInformationMessage.
    /// </summary>
    public SetS3DriveInformationMessage SetS3DriveInformationMessage
    {
      get
      {
        return _setS3DriveInformationMessage;
      }
      set
      {
        __isset.setS3DriveInformationMessage = true;
        this._setS3DriveInformationMessage = value;
      }
    }

    /// <summary>
    /// Field ID 12 on the wire. Its flag is __isset.requestDisplayLogonFormMessage.
    /// </summary>
    public RequestDisplayLogonFormMessage RequestDisplayLogonFormMessage
    {
      get
      {
        return _requestDisplayLogonFormMessage;
      }
      set
      {
        __isset.requestDisplayLogonFormMessage = true;
        this._requestDisplayLogonFormMessage = value;
      }
    }

    /// <summary>
    /// Field ID 13 on the wire. Its flag is __isset.logonMessage, raised on assignment and never
    /// lowered here.
    /// </summary>
    public LogonMessage LogonMessage
    {
      get
      {
        return _logonMessage;
      }
      set
      {
        __isset.logonMessage = true;
        this._logonMessage = value;
      }
    }

    /// <summary>
    /// Field ID 14 on the wire. Its flag is __isset.logonResultMessage.
    /// </summary>
    public LogonResultMessage LogonResultMessage
    {
      get
      {
        return _logonResultMessage;
      }
      set
      {
        __isset.logonResultMessage = true;
        this._logonResultMessage = value;
      }
    }

    /// <summary>
    /// Field ID 15 on the wire. Its flag is __isset.switchUserMessage.
    /// </summary>
    public SwitchUserMessage SwitchUserMessage
    {
      get
      {
        return _switchUserMessage;
      }
      set
      {
        __isset.switchUserMessage = true;
        this._switchUserMessage = value;
      }
    }

    /// <summary>
    /// Field ID 16 on the wire. Its flag is __isset.addApplicationsMessage. Setting it does not
    /// clear RemoveApplicationsMessage or any other nested message.
    /// </summary>
    public AddApplicationsMessage AddApplicationsMessage
    {
      get
      {
        return _addApplicationsMessage;
      }
      set
      {
        __isset.addApplicationsMessage = true;
        this._addApplicationsMessage = value;
      }
    }

    /// <summary>
    /// Field ID 17 on the wire. Its flag is __isset.removeApplicationsMessage.
    /// </summary>
    public RemoveApplicationsMessage RemoveApplicationsMessage
    {
      get
      {
        return _removeApplicationsMessage;
      }
      set
      {
        __isset.removeApplicationsMessage = true;
        this._removeApplicationsMessage = value;
      }
    }

    /// <summary>
    /// Field ID 18 on the wire. Its flag is __isset.clearApplicationsMessage.
    /// </summary>
    public ClearApplicationsMessage ClearApplicationsMessage
    {
      get
      {
        return _clearApplicationsMessage;
      }
      set
      {
        __isset.clearApplicationsMessage = true;
        this._clearApplicationsMessage = value;
      }
    }

    /// <summary>
    /// Field ID 19 on the wire. Its flag is __isset.notifyUserProfileLoadStatusMessage.
    /// </summary>
    public NotifyUserProfileLoadStatusMessage NotifyUserProfileLoadStatusMessage
    {
      get
      {
        return _notifyUserProfileLoadStatusMessage;
      }
      set
      {
        __isset.notifyUserProfileLoadStatusMessage = true;
        this._notifyUserProfileLoadStatusMessage = value;
      }
    }

    /// <summary>
    /// Field ID 20 on the wire. Its flag is __isset.getSupportedRegionalSettingsMessage.
    /// </summary>
    public GetSupportedRegionalSettingsMessage GetSupportedRegionalSettingsMessage
    {
      get
      {
        return _getSupportedRegionalSettingsMessage;
      }
      set
      {
        __isset.getSupportedRegionalSettingsMessage = true;
        this._getSupportedRegionalSettingsMessage = value;
      }
    }

    /// <summary>
    /// Field ID 21 on the wire. Its flag is __isset.setRegionalSettingsMessage.
    /// </summary>
    public SetRegionalSettingsMessage SetRegionalSettingsMessage
    {
      get
      {
        return _setRegionalSettingsMessage;
      }
      set
      {
        __isset.setRegionalSettingsMessage = true;
        this._setRegionalSettingsMessage = value;
      }
    }

    /// <summary>
    /// Field ID 22 on the wire. Its flag is __isset.notifyLifecycleHookStatusMessage.
    /// </summary>
    public NotifyLifecycleHookStatusMessage NotifyLifecycleHookStatusMessage
    {
      get
      {
        return _notifyLifecycleHookStatusMessage;
      }
      set
      {
        __isset.notifyLifecycleHookStatusMessage = true;
        this._notifyLifecycleHookStatusMessage = value;
      }
    }

    /// <summary>
    /// Field ID 23 on the wire. Its flag is __isset.notifyAppBlockStatusMessage.
    /// </summary>
    public NotifyAppBlockStatusMessage NotifyAppBlockStatusMessage
    {
      get
      {
        return _notifyAppBlockStatusMessage;
      }
      set
      {
        __isset.notifyAppBlockStatusMessage = true;
        this._notifyAppBlockStatusMessage = value;
      }
    }

    /// <summary>
    /// Field ID 24 on the wire. Its flag is __isset.getUserLogonCertificateMessage. ToString
    /// includes it when present.
    /// </summary>
    public GetUserLogonCertificateMessage GetUserLogonCertificateMessage
    {
      get
      {
        return _getUserLogonCertificateMessage;
      }
      set
      {
        __isset.getUserLogonCertificateMessage = true;
        this._getUserLogonCertificateMessage = value;
      }
    }

    /// <summary>
    /// Field ID 25, the highest ID that ReadAsync and WriteAsync handle. Its flag is
    /// __isset.notifyAppsDeploymentStatusMessage.
    /// </summary>
    public NotifyAppsDeploymentStatusMessage NotifyAppsDeploymentStatusMessage
    {
      get
      {
        return _notifyAppsDeploymentStatusMessage;
      }
      set
      {
        __isset.notifyAppsDeploymentStatusMessage = true;
        this._notifyAppsDeploymentStatusMessage = value;
      }
    }


    /// <summary>
    /// __isset is a public field of struct type, so statements such as __isset.logonMessage = true
    /// change this instance's flags in place. If it were a property, C# would reject that
    /// assignment as modifying a temporary copy. Code outside the class can also lower a flag here,
    /// and then the matching value is ignored by every member except the property getter.
    /// </summary>
    public Isset __isset;
    /// <summary>
    /// Holds one bool per nested message, named after its property in lower camel case. All of them
    /// start false because struct fields default to false. MessageType has no entry here; ReadAsync
    /// tracks its presence in a local variable instead.
    /// </summary>
    public struct Isset
    {
      public bool notificationMessage;
      public bool updateWindowsMessage;
      public bool switchWindowMessage;
      public bool launchAppMessage;
      public bool getWindowsMessage;
      public bool switchUserModeMessage;
      public bool getUserModeMessage;
      public bool getImageBuilderCredentialsMessage;
      public bool setStorageOAuthCredentialsMessage;
      public bool setS3DriveInformationMessage;
      public bool requestDisplayLogonFormMessage;
      public bool logonMessage;
      public bool logonResultMessage;
      public bool switchUserMessage;
      public bool addApplicationsMessage;
      public bool removeApplicationsMessage;
      public bool clearApplicationsMessage;
      public bool notifyUserProfileLoadStatusMessage;
      public bool getSupportedRegionalSettingsMessage;
      public bool setRegionalSettingsMessage;
      public bool notifyLifecycleHookStatusMessage;
      public bool notifyAppBlockStatusMessage;
      public bool getUserLogonCertificateMessage;
      public bool notifyAppsDeploymentStatusMessage;
    }

    /// <summary>
    /// Leaves MessageType at its enum default and every flag false. Such an object still writes a
    /// messageType field, because WriteAsync emits field 1 with no presence check.
    /// </summary>
    public ServerMessage()
    {
    }

    /// <summary>
    /// Chains to the parameterless constructor, then sets MessageType. Nested messages must still
    /// go through their properties so that their flags are raised.
    /// </summary>
    public ServerMessage(ServerMessageType messageType) : this()
    {
      this.MessageType = messageType;
    }

    /// <summary>
    /// Builds a new ServerMessage and copies MessageType by value. For each nested message that has
    /// a raised flag and a non-null value, it stores the result of that message's own DeepCopy
    /// through the property setter. It then copies every flag from the source, so a source whose
    /// flag is raised over a null value gives a copy with the same raised flag and a null value.
    /// </summary>
    public ServerMessage DeepCopy()
    {
      // tmp268 is the copy being built; all of its flags start false and all of its nested fields
      // start null.
      var tmp268 = new ServerMessage();
      tmp268.MessageType = this.MessageType;
      // Both tests are needed. The null test prevents calling DeepCopy on nothing, and the flag
      // test means a value behind a lowered flag is not copied, so the copy's field stays null.
      if((NotificationMessage != null) && __isset.notificationMessage)
      {
        // The cast brings the nested DeepCopy result back to its own type, and the setter that
        // stores it raises the copy's flag as well.
        tmp268.NotificationMessage = (NotificationMessage)this.NotificationMessage.DeepCopy();
      }
      // Overwrites the flag the setter may have just raised with the source's flag. For a present
      // value both are true; for a raised flag over null, this line is the only one that carries
      // the flag across.
      tmp268.__isset.notificationMessage = this.__isset.notificationMessage;
      if((UpdateWindowsMessage != null) && __isset.updateWindowsMessage)
      {
        tmp268.UpdateWindowsMessage = (UpdateWindowsMessage)this.UpdateWindowsMessage.DeepCopy();
      }
      tmp268.__isset.updateWindowsMessage = this.__isset.updateWindowsMessage;
      if((SwitchWindowMessage != null) && __isset.switchWindowMessage)
      {
        tmp268.SwitchWindowMessage = (SwitchWindowMessage)this.SwitchWindowMessage.DeepCopy();
      }
      tmp268.__isset.switchWindowMessage = this.__isset.switchWindowMessage;
      if((LaunchAppMessage != null) && __isset.launchAppMessage)
      {
        tmp268.LaunchAppMessage = (LaunchAppMessage)this.LaunchAppMessage.DeepCopy();
      }
      tmp268.__isset.launchAppMessage = this.__isset.launchAppMessage;
      if((GetWindowsMessage != null) && __isset.getWindowsMessage)
      {
        tmp268.GetWindowsMessage = (GetWindowsMessage)this.GetWindowsMessage.DeepCopy();
      }
      tmp268.__isset.getWindowsMessage = this.__isset.getWindowsMessage;
      if((SwitchUserModeMessage != null) && __isset.switchUserModeMessage)
      {
        tmp268.SwitchUserModeMessage = (SwitchUserModeMessage)this.SwitchUserModeMessage.DeepCopy();
      }
      tmp268.__isset.switchUserModeMessage = this.__isset.switchUserModeMessage;
      if((GetUserModeMessage != null) && __isset.getUserModeMessage)
      {
        tmp268.GetUserModeMessage = (GetUserModeMessage)this.GetUserModeMessage.DeepCopy();
      }
      tmp268.__isset.getUserModeMessage = this.__isset.getUserModeMessage;
      if((GetImageBuilderCredentialsMessage != null) && __isset.getImageBuilderCredentialsMessage)
      {
        tmp268.GetImageBuilderCredentialsMessage = (GetImageBuilderCredentialsMessage)this.GetImageBuilderCredentialsMessage.DeepCopy();
      }
      tmp268.__isset.getImageBuilderCredentialsMessage = this.__isset.getImageBuilderCredentialsMessage;
      if((SetStorageOAuthCredentialsMessage != null) && __isset.setStorageOAuthCredentialsMessage)
      {
        tmp268.SetStorageOAuthCredentialsMessage = (SetStorageOAuthCredentialsMessage)this.SetStorageOAuthCredentialsMessage.DeepCopy();
      }
      tmp268.__isset.setStorageOAuthCredentialsMessage = this.__isset.setStorageOAuthCredentialsMessage;
      if((SetS3DriveInformationMessage != null) && __isset.setS3DriveInformationMessage)
      {
        tmp268.SetS3DriveInformationMessage = (SetS3DriveInformationMessage)this.SetS3DriveInformationMessage.DeepCopy();
      }
      tmp268.__isset.setS3DriveInformationMessage = this.__isset.setS3DriveInformationMessage;
      if((RequestDisplayLogonFormMessage != null) && __isset.requestDisplayLogonFormMessage)
      {
        tmp268.RequestDisplayLogonFormMessage = (RequestDisplayLogonFormMessage)this.RequestDisplayLogonFormMessage.DeepCopy();
      }
      tmp268.__isset.requestDisplayLogonFormMessage = this.__isset.requestDisplayLogonFormMessage;
      if((LogonMessage != null) && __isset.logonMessage)
      {
        // Same pattern for field 13: the copy and the source share MessageType but each gets its
        // own nested instance from LogonMessage.DeepCopy.
        tmp268.LogonMessage = (LogonMessage)this.LogonMessage.DeepCopy();
      }
      tmp268.__isset.logonMessage = this.__isset.logonMessage;
      if((LogonResultMessage != null) && __isset.logonResultMessage)
      {
        tmp268.LogonResultMessage = (LogonResultMessage)this.LogonResultMessage.DeepCopy();
      }
      tmp268.__isset.logonResultMessage = this.__isset.logonResultMessage;
      if((SwitchUserMessage != null) && __isset.switchUserMessage)
      {
        tmp268.SwitchUserMessage = (SwitchUserMessage)this.SwitchUserMessage.DeepCopy();
      }
      tmp268.__isset.switchUserMessage = this.__isset.switchUserMessage;
      if((AddApplicationsMessage != null) && __isset.addApplicationsMessage)
      {
        tmp268.AddApplicationsMessage = (AddApplicationsMessage)this.AddApplicationsMessage.DeepCopy();
      }
      tmp268.__isset.addApplicationsMessage = this.__isset.addApplicationsMessage;
      if((RemoveApplicationsMessage != null) && __isset.removeApplicationsMessage)
      {
        tmp268.RemoveApplicationsMessage = (RemoveApplicationsMessage)this.RemoveApplicationsMessage.DeepCopy();
      }
      tmp268.__isset.removeApplicationsMessage = this.__isset.removeApplicationsMessage;
      if((ClearApplicationsMessage != null) && __isset.clearApplicationsMessage)
      {
        tmp268.ClearApplicationsMessage = (ClearApplicationsMessage)this.ClearApplicationsMessage.DeepCopy();
      }
      tmp268.__isset.clearApplicationsMessage = this.__isset.clearApplicationsMessage;
      if((NotifyUserProfileLoadStatusMessage != null) && __isset.notifyUserProfileLoadStatusMessage)
      {
        tmp268.NotifyUserProfileLoadStatusMessage = (NotifyUserProfileLoadStatusMessage)this.NotifyUserProfileLoadStatusMessage.DeepCopy();
      }
      tmp268.__isset.notifyUserProfileLoadStatusMessage = this.__isset.notifyUserProfileLoadStatusMessage;
      if((GetSupportedRegionalSettingsMessage != null) && __isset.getSupportedRegionalSettingsMessage)
      {
        tmp268.GetSupportedRegionalSettingsMessage = (GetSupportedRegionalSettingsMessage)this.GetSupportedRegionalSettingsMessage.DeepCopy();
      }
      tmp268.__isset.getSupportedRegionalSettingsMessage = this.__isset.getSupportedRegionalSettingsMessage;
      if((SetRegionalSettingsMessage != null) && __isset.setRegionalSettingsMessage)
      {
        tmp268.SetRegionalSettingsMessage = (SetRegionalSettingsMessage)this.SetRegionalSettingsMessage.DeepCopy();
      }
      tmp268.__isset.setRegionalSettingsMessage = this.__isset.setRegionalSettingsMessage;
      if((NotifyLifecycleHookStatusMessage != null) && __isset.notifyLifecycleHookStatusMessage)
      {
        tmp268.NotifyLifecycleHookStatusMessage = (NotifyLifecycleHookStatusMessage)this.NotifyLifecycleHookStatusMessage.DeepCopy();
      }
      tmp268.__isset.notifyLifecycleHookStatusMessage = this.__isset.notifyLifecycleHookStatusMessage;
      if((NotifyAppBlockStatusMessage != null) && __isset.notifyAppBlockStatusMessage)
      {
        tmp268.NotifyAppBlockStatusMessage = (NotifyAppBlockStatusMessage)this.NotifyAppBlockStatusMessage.DeepCopy();
      }
      tmp268.__isset.notifyAppBlockStatusMessage = this.__isset.notifyAppBlockStatusMessage;
      if((GetUserLogonCertificateMessage != null) && __isset.getUserLogonCertificateMessage)
      {
        tmp268.GetUserLogonCertificateMessage = (GetUserLogonCertificateMessage)this.GetUserLogonCertificateMessage.DeepCopy();
      }
      tmp268.__isset.getUserLogonCertificateMessage = this.__isset.getUserLogonCertificateMessage;
      if((NotifyAppsDeploymentStatusMessage != null) && __isset.notifyAppsDeploymentStatusMessage)
      {
        // The last nested message follows the same two-step copy-then-flag order as the first, so
        // adding a field means adding both steps.
        tmp268.NotifyAppsDeploymentStatusMessage = (NotifyAppsDeploymentStatusMessage)this.NotifyAppsDeploymentStatusMessage.DeepCopy();
      }
      tmp268.__isset.notifyAppsDeploymentStatusMessage = this.__isset.notifyAppsDeploymentStatusMessage;
      // MessageType is an enum value and needs no deeper copy, so the copy is complete here.
      return tmp268;
    }

    /// <summary>
    /// Reads one Thrift struct from iprot into this instance. Fields are read until a Stop marker
    /// and dispatched on field ID; each struct-typed nested field is created fresh, assigned
    /// through its property, and read by its own ReadAsync. Nested messages absent from the input
    /// keep whatever value and flag this object already had, so reading into a reused instance
    /// leaves those untouched.
    /// </summary>
    public async global::System.Threading.Tasks.Task ReadAsync(TProtocol iprot, CancellationToken cancellationToken)
    {
      // Counts this struct toward the protocol's nesting depth limit, so overly nested input is
      // rejected by the protocol. The finally block undoes the count on every exit path.
      iprot.IncrementRecursionDepth();
      try
      {
        // Local presence marker for the required field 1, since Isset has no entry for
        // MessageType.
        bool isset_messageType = false;
        // Reassigned on each loop pass; only its Type and ID decide how the value is consumed.
        TField field;
        await iprot.ReadStructBeginAsync(cancellationToken);
        while (true)
        {
          // Each pass reads one field header, which tells the switch below which value follows.
          field = await iprot.ReadFieldBeginAsync(cancellationToken);
          // Stop marks the end of the struct's fields. ReadFieldEndAsync is not called for it,
          // matching how WriteAsync ends with WriteFieldStopAsync.
          if (field.Type == TType.Stop)
          {
            break;
          }

          // IDs here must match those WriteAsync emits. An ID changed on only one side would be
          // skipped by the reader, and the value would be lost with no error.
          switch (field.ID)
          {
            case 1:
              // A field 1 of any other wire type is skipped and leaves isset_messageType false,
              // which leads to the INVALID_DATA exception after the loop.
              if (field.Type == TType.I32)
              {
                // The int is cast without a range check, so a value with no named
                // ServerMessageType member is kept as it is; for example, 99 becomes
                // (ServerMessageType)99. A repeated field 1 overwrites the earlier value.
                MessageType = (ServerMessageType)await iprot.ReadI32Async(cancellationToken);
                isset_messageType = true;
              }
              else
              {
                // Skipping consumes the whole value of the unexpected type, so the next header
                // read starts at the right place.
                await TProtocolUtil.SkipAsync(iprot, field.Type, cancellationToken);
              }
              break;
            // Cases 2 to 25 share one shape: a Struct-typed field creates a fresh instance,
            // assigns it through the property so the flag rises, and then lets it read its own
            // fields from the same protocol.
            case 2:
              if (field.Type == TType.Struct)
              {
                // Assigned before the nested ReadAsync runs, so if that read throws, this property
                // holds the partly read instance with its flag raised. A repeated field 2 replaces
                // the earlier instance.
                NotificationMessage = new NotificationMessage();
                await NotificationMessage.ReadAsync(iprot, cancellationToken);
              }
              else
              {
                // A field 2 with a non-Struct type is discarded, and NotificationMessage with its
                // flag keeps its previous state.
                await TProtocolUtil.SkipAsync(iprot, field.Type, cancellationToken);
              }
              break;
            case 3:
              if (field.Type == TType.Struct)
              {
                UpdateWindowsMessage = new UpdateWindowsMessage();
                await UpdateWindowsMessage.ReadAsync(iprot, cancellationToken);
              }
              else
              {
                await TProtocolUtil.SkipAsync(iprot, field.Type, cancellationToken);
              }
              break;
            case 4:
              if (field.Type == TType.Struct)
              {
                SwitchWindowMessage = new SwitchWindowMessage();
                await SwitchWindowMessage.ReadAsync(iprot, cancellationToken);
              }
              else
              {
                await TProtocolUtil.SkipAsync(iprot, field.Type, cancellationToken);
              }
              break;
            case 5:
              if (field.Type == TType.Struct)
              {
                LaunchAppMessage = new LaunchAppMessage();
                await LaunchAppMessage.ReadAsync(iprot, cancellationToken);
              }
              else
              {
                await TProtocolUtil.SkipAsync(iprot, field.Type, cancellationToken);
              }
              break;
            case 6:
              if (field.Type == TType.Struct)
              {
                GetWindowsMessage = new GetWindowsMessage();
                await GetWindowsMessage.ReadAsync(iprot, cancellationToken);
              }
              else
              {
                await TProtocolUtil.SkipAsync(iprot, field.Type, cancellationToken);
              }
              break;
            case 7:
              if (field.Type == TType.Struct)
              {
                SwitchUserModeMessage = new SwitchUserModeMessage();
                await SwitchUserModeMessage.ReadAsync(iprot, cancellationToken);
              }
              else
              {
                await TProtocolUtil.SkipAsync(iprot, field.Type, cancellationToken);
              }
              break;
            case 8:
              if (field.Type == TType.Struct)
              {
                GetUserModeMessage = new GetUserModeMessage();
                await GetUserModeMessage.ReadAsync(iprot, cancellationToken);
              }
              else
              {
                await TProtocolUtil.SkipAsync(iprot, field.Type, cancellationToken);
              }
              break;
            case 9:
              if (field.Type == TType.Struct)
              {
                GetImageBuilderCredentialsMessage = new GetImageBuilderCredentialsMessage();
                await GetImageBuilderCredentialsMessage.ReadAsync(iprot, cancellationToken);
              }
              else
              {
                await TProtocolUtil.SkipAsync(iprot, field.Type, cancellationToken);
              }
              break;
            case 10:
              if (field.Type == TType.Struct)
              {
                SetStorageOAuthCredentialsMessage = new SetStorageOAuthCredentialsMessage();
                await SetStorageOAuthCredentialsMessage.ReadAsync(iprot, cancellationToken);
              }
              else
              {
                await TProtocolUtil.SkipAsync(iprot, field.Type, cancellationToken);
              }
              break;
            case 11:
              if (field.Type == TType.Struct)
              {
                SetS3DriveInformationMessage = new SetS3DriveInformationMessage();
                await SetS3DriveInformationMessage.ReadAsync(iprot, cancellationToken);
              }
              else
              {
                await TProtocolUtil.SkipAsync(iprot, field.Type, cancellationToken);
              }
              break;
            case 12:
              if (field.Type == TType.Struct)
              {
                RequestDisplayLogonFormMessage = new RequestDisplayLogonFormMessage();
                await RequestDisplayLogonFormMessage.ReadAsync(iprot, cancellationToken);
              }
              else
              {
                await TProtocolUtil.SkipAsync(iprot, field.Type, cancellationToken);
              }
              break;
            // Field 13 maps to LogonMessage, matching ID 13 in WriteAsync.
            case 13:
              if (field.Type == TType.Struct)
              {
                // As with every case, a fresh object is created, so no data is carried over from a
                // LogonMessage set before the read.
                LogonMessage = new LogonMessage();
                await LogonMessage.ReadAsync(iprot, cancellationToken);
              }
              else
              {
                await TProtocolUtil.SkipAsync(iprot, field.Type, cancellationToken);
              }
              break;
            case 14:
              if (field.Type == TType.Struct)
              {
                LogonResultMessage = new LogonResultMessage();
                await LogonResultMessage.ReadAsync(iprot, cancellationToken);
              }
              else
              {
                await TProtocolUtil.SkipAsync(iprot, field.Type, cancellationToken);
              }
              break;
            case 15:
              if (field.Type == TType.Struct)
              {
                SwitchUserMessage = new SwitchUserMessage();
                await SwitchUserMessage.ReadAsync(iprot, cancellationToken);
              }
              else
              {
                await TProtocolUtil.SkipAsync(iprot, field.Type, cancellationToken);
              }
              break;
            case 16:
              if (field.Type == TType.Struct)
              {
                AddApplicationsMessage = new AddApplicationsMessage();
                await AddApplicationsMessage.ReadAsync(iprot, cancellationToken);
              }
              else
              {
                await TProtocolUtil.SkipAsync(iprot, field.Type, cancellationToken);
              }
              break;
            case 17:
              if (field.Type == TType.Struct)
              {
                RemoveApplicationsMessage = new RemoveApplicationsMessage();
                await RemoveApplicationsMessage.ReadAsync(iprot, cancellationToken);
              }
              else
              {
                await TProtocolUtil.SkipAsync(iprot, field.Type, cancellationToken);
              }
              break;
            case 18:
              if (field.Type == TType.Struct)
              {
                ClearApplicationsMessage = new ClearApplicationsMessage();
                await ClearApplicationsMessage.ReadAsync(iprot, cancellationToken);
              }
              else
              {
                await TProtocolUtil.SkipAsync(iprot, field.Type, cancellationToken);
              }
              break;
            case 19:
              // Field 19 maps to NotifyUserProfileLoadStatusMessage; its flag is raised by the
              // assignment on the next line.
              if (field.Type == TType.Struct)
              {
                NotifyUserProfileLoadStatusMessage = new NotifyUserProfileLoadStatusMessage();
                await NotifyUserProfileLoadStatusMessage.ReadAsync(iprot, cancellationToken);
              }
              else
              {
                await TProtocolUtil.SkipAsync(iprot, field.Type, cancellationToken);
              }
              break;
            case 20:
              if (field.Type == TType.Struct)
              {
                GetSupportedRegionalSettingsMessage = new GetSupportedRegionalSettingsMessage();
                await GetSupportedRegionalSettingsMessage.ReadAsync(iprot, cancellationToken);
              }
              else
              {
                await TProtocolUtil.SkipAsync(iprot, field.Type, cancellationToken);
              }
              break;
            case 21:
              if (field.Type == TType.Struct)
              {
                SetRegionalSettingsMessage = new SetRegionalSettingsMessage();
                await SetRegionalSettingsMessage.ReadAsync(iprot, cancellationToken);
              }
              else
              {
                await TProtocolUtil.SkipAsync(iprot, field.Type, cancellationToken);
              }
              break;
            case 22:
              if (field.Type == TType.Struct)
              {
                NotifyLifecycleHookStatusMessage = new NotifyLifecycleHookStatusMessage();
                await NotifyLifecycleHookStatusMessage.ReadAsync(iprot, cancellationToken);
              }
              else
              {
                await TProtocolUtil.SkipAsync(iprot, field.Type, cancellationToken);
              }
              break;
            case 23:
              if (field.Type == TType.Struct)
              {
                NotifyAppBlockStatusMessage = new NotifyAppBlockStatusMessage();
                await NotifyAppBlockStatusMessage.ReadAsync(iprot, cancellationToken);
              }
              else
              {
                await TProtocolUtil.SkipAsync(iprot, field.Type, cancellationToken);
              }
              break;
            case 24:
              if (field.Type == TType.Struct)
              {
                GetUserLogonCertificateMessage = new GetUserLogonCertificateMessage();
                await GetUserLogonCertificateMessage.ReadAsync(iprot, cancellationToken);
              }
              else
              {
                await TProtocolUtil.SkipAsync(iprot, field.Type, cancellationToken);
              }
              break;
            // 25 is the last known ID; anything higher falls to the default branch.
            case 25:
              if (field.Type == TType.Struct)
              {
                NotifyAppsDeploymentStatusMessage = new NotifyAppsDeploymentStatusMessage();
                await NotifyAppsDeploymentStatusMessage.ReadAsync(iprot, cancellationToken);
              }
              else
              {
                await TProtocolUtil.SkipAsync(iprot, field.Type, cancellationToken);
              }
              break;
            // Unknown IDs, such as 26, are skipped whole instead of failing, so a struct carrying
            // extra fields still reads.
            default: 
              await TProtocolUtil.SkipAsync(iprot, field.Type, cancellationToken);
              break;
          }

          // Called after every consumed field, skipped ones included, to balance
          // ReadFieldBeginAsync.
          await iprot.ReadFieldEndAsync(cancellationToken);
        }

        // The required-field check comes after the struct end, so the whole struct has been
        // consumed from the stream before any exception is raised.
        await iprot.ReadStructEndAsync(cancellationToken);
        if (!isset_messageType)
        {
          // MessageType is the only required field. A struct that carries nested messages but no
          // valid field 1 still fails here, and the nested messages already assigned stay on this
          // object.
          throw new TProtocolException(TProtocolException.INVALID_DATA);
        }
      }
      finally
      {
        // Runs on success, exception and cancellation alike, keeping the protocol's depth count
        // balanced for later reads.
        iprot.DecrementRecursionDepth();
      }
    }

    /// <summary>
    /// Writes this object as struct ServerMessage: field 1 MessageType as I32, then each nested
    /// message with a raised flag and a non-null value in ascending ID order from 2 to 25, then a
    /// Stop marker. A raised flag over a null value writes nothing, so that flag does not survive a
    /// round trip through ReadAsync.
    /// </summary>
    public async global::System.Threading.Tasks.Task WriteAsync(TProtocol oprot, CancellationToken cancellationToken)
    {
      // Same depth accounting as ReadAsync, released in the finally block below.
      oprot.IncrementRecursionDepth();
      try
      {
        // The struct name and the field names set below are given to the protocol, but ReadAsync
        // dispatches on field ID alone, so renaming a field does not affect what it reads.
        var struc = new TStruct("ServerMessage");
        await oprot.WriteStructBeginAsync(struc, cancellationToken);
        // One TField is reused for every field, with its Name, Type and ID overwritten before each
        // WriteFieldBeginAsync. Each block must set all three, or it would inherit the previous
        // field's values.
        var field = new TField();
        field.Name = "messageType";
        field.Type = TType.I32;
        field.ID = 1;
        await oprot.WriteFieldBeginAsync(field, cancellationToken);
        // Written unconditionally, so even a default-constructed message carries field 1 and
        // passes ReadAsync's required check. The int cast mirrors the cast back to
        // ServerMessageType in ReadAsync.
        await oprot.WriteI32Async((int)MessageType, cancellationToken);
        await oprot.WriteFieldEndAsync(cancellationToken);
        // Both conditions must hold. The flag alone is not enough, because a setter call with null
        // raises it, and calling WriteAsync on null would throw.
        if((NotificationMessage != null) && __isset.notificationMessage)
        {
          field.Name = "notificationMessage";
          field.Type = TType.Struct;
          // Must equal the ID in case 2 of ReadAsync.
          field.ID = 2;
          await oprot.WriteFieldBeginAsync(field, cancellationToken);
          await NotificationMessage.WriteAsync(oprot, cancellationToken);
          // Each nested struct is wrapped in its own field begin and end pair, so the reader's
          // header loop stays in step.
          await oprot.WriteFieldEndAsync(cancellationToken);
        }
        if((UpdateWindowsMessage != null) && __isset.updateWindowsMessage)
        {
          field.Name = "updateWindowsMessage";
          field.Type = TType.Struct;
          field.ID = 3;
          await oprot.WriteFieldBeginAsync(field, cancellationToken);
          await UpdateWindowsMessage.WriteAsync(oprot, cancellationToken);
          await oprot.WriteFieldEndAsync(cancellationToken);
        }
        if((SwitchWindowMessage != null) && __isset.switchWindowMessage)
        {
          field.Name = "switchWindowMessage";
          field.Type = TType.Struct;
          field.ID = 4;
          await oprot.WriteFieldBeginAsync(field, cancellationToken);
          await SwitchWindowMessage.WriteAsync(oprot, cancellationToken);
          await oprot.WriteFieldEndAsync(cancellationToken);
        }
        if((LaunchAppMessage != null) && __isset.launchAppMessage)
        {
          field.Name = "launchAppMessage";
          field.Type = TType.Struct;
          field.ID = 5;
          await oprot.WriteFieldBeginAsync(field, cancellationToken);
          await LaunchAppMessage.WriteAsync(oprot, cancellationToken);
          await oprot.WriteFieldEndAsync(cancellationToken);
        }
        if((GetWindowsMessage != null) && __isset.getWindowsMessage)
        {
          field.Name = "getWindowsMessage";
          field.Type = TType.Struct;
          field.ID = 6;
          await oprot.WriteFieldBeginAsync(field, cancellationToken);
          await GetWindowsMessage.WriteAsync(oprot, cancellationToken);
          await oprot.WriteFieldEndAsync(cancellationToken);
        }
        if((SwitchUserModeMessage != null) && __isset.switchUserModeMessage)
        {
          field.Name = "switchUserModeMessage";
          field.Type = TType.Struct;
          field.ID = 7;
          await oprot.WriteFieldBeginAsync(field, cancellationToken);
          await SwitchUserModeMessage.WriteAsync(oprot, cancellationToken);
          await oprot.WriteFieldEndAsync(cancellationToken);
        }
        if((GetUserModeMessage != null) && __isset.getUserModeMessage)
        {
          field.Name = "getUserModeMessage";
          field.Type = TType.Struct;
          field.ID = 8;
          await oprot.WriteFieldBeginAsync(field, cancellationToken);
          await GetUserModeMessage.WriteAsync(oprot, cancellationToken);
          await oprot.WriteFieldEndAsync(cancellationToken);
        }
        if((GetImageBuilderCredentialsMessage != null) && __isset.getImageBuilderCredentialsMessage)
        {
          field.Name = "getImageBuilderCredentialsMessage";
          field.Type = TType.Struct;
          field.ID = 9;
          await oprot.WriteFieldBeginAsync(field, cancellationToken);
          await GetImageBuilderCredentialsMessage.WriteAsync(oprot, cancellationToken);
          await oprot.WriteFieldEndAsync(cancellationToken);
        }
        if((SetStorageOAuthCredentialsMessage != null) && __isset.setStorageOAuthCredentialsMessage)
        {
          field.Name = "setStorageOAuthCredentialsMessage";
          field.Type = TType.Struct;
          field.ID = 10;
          await oprot.WriteFieldBeginAsync(field, cancellationToken);
          await SetStorageOAuthCredentialsMessage.WriteAsync(oprot, cancellationToken);
          await oprot.WriteFieldEndAsync(cancellationToken);
        }
        if((SetS3DriveInformationMessage != null) && __isset.setS3DriveInformationMessage)
        {
          field.Name = "setS3DriveInformationMessage";
          field.Type = TType.Struct;
          field.ID = 11;
          await oprot.WriteFieldBeginAsync(field, cancellationToken);
          await SetS3DriveInformationMessage.WriteAsync(oprot, cancellationToken);
          await oprot.WriteFieldEndAsync(cancellationToken);
        }
        if((RequestDisplayLogonFormMessage != null) && __isset.requestDisplayLogonFormMessage)
        {
          field.Name = "requestDisplayLogonFormMessage";
          field.Type = TType.Struct;
          field.ID = 12;
          await oprot.WriteFieldBeginAsync(field, cancellationToken);
          await RequestDisplayLogonFormMessage.WriteAsync(oprot, cancellationToken);
          await oprot.WriteFieldEndAsync(cancellationToken);
        }
        // ID 13, matching the LogonMessage case in ReadAsync.
        if((LogonMessage != null) && __isset.logonMessage)
        {
          field.Name = "logonMessage";
          field.Type = TType.Struct;
          field.ID = 13;
          await oprot.WriteFieldBeginAsync(field, cancellationToken);
          await LogonMessage.WriteAsync(oprot, cancellationToken);
          await oprot.WriteFieldEndAsync(cancellationToken);
        }
        if((LogonResultMessage != null) && __isset.logonResultMessage)
        {
          field.Name = "logonResultMessage";
          field.Type = TType.Struct;
          field.ID = 14;
          await oprot.WriteFieldBeginAsync(field, cancellationToken);
          await LogonResultMessage.WriteAsync(oprot, cancellationToken);
          await oprot.WriteFieldEndAsync(cancellationToken);
        }
        if((SwitchUserMessage != null) && __isset.switchUserMessage)
        {
          field.Name = "switchUserMessage";
          field.Type = TType.Struct;
          field.ID = 15;
          await oprot.WriteFieldBeginAsync(field, cancellationToken);
          await SwitchUserMessage.WriteAsync(oprot, cancellationToken);
          await oprot.WriteFieldEndAsync(cancellationToken);
        }
        if((AddApplicationsMessage != null) && __isset.addApplicationsMessage)
        {
          field.Name = "addApplicationsMessage";
          field.Type = TType.Struct;
          field.ID = 16;
          await oprot.WriteFieldBeginAsync(field, cancellationToken);
          await AddApplicationsMessage.WriteAsync(oprot, cancellationToken);
          await oprot.WriteFieldEndAsync(cancellationToken);
        }
        if((RemoveApplicationsMessage != null) && __isset.removeApplicationsMessage)
        {
          field.Name = "removeApplicationsMessage";
          field.Type = TType.Struct;
          field.ID = 17;
          await oprot.WriteFieldBeginAsync(field, cancellationToken);
          await RemoveApplicationsMessage.WriteAsync(oprot, cancellationToken);
          await oprot.WriteFieldEndAsync(cancellationToken);
        }
        if((ClearApplicationsMessage != null) && __isset.clearApplicationsMessage)
        {
          field.Name = "clearApplicationsMessage";
          field.Type = TType.Struct;
          field.ID = 18;
          await oprot.WriteFieldBeginAsync(field, cancellationToken);
          await ClearApplicationsMessage.WriteAsync(oprot, cancellationToken);
          await oprot.WriteFieldEndAsync(cancellationToken);
        }
        if((NotifyUserProfileLoadStatusMessage != null) && __isset.notifyUserProfileLoadStatusMessage)
        {
          field.Name = "notifyUserProfileLoadStatusMessage";
          field.Type = TType.Struct;
          field.ID = 19;
          await oprot.WriteFieldBeginAsync(field, cancellationToken);
          await NotifyUserProfileLoadStatusMessage.WriteAsync(oprot, cancellationToken);
          await oprot.WriteFieldEndAsync(cancellationToken);
        }
        if((GetSupportedRegionalSettingsMessage != null) && __isset.getSupportedRegionalSettingsMessage)
        {
          field.Name = "getSupportedRegionalSettingsMessage";
          field.Type = TType.Struct;
          field.ID = 20;
          await oprot.WriteFieldBeginAsync(field, cancellationToken);
          await GetSupportedRegionalSettingsMessage.WriteAsync(oprot, cancellationToken);
          await oprot.WriteFieldEndAsync(cancellationToken);
        }
        if((SetRegionalSettingsMessage != null) && __isset.setRegionalSettingsMessage)
        {
          field.Name = "setRegionalSettingsMessage";
          field.Type = TType.Struct;
          field.ID = 21;
          await oprot.WriteFieldBeginAsync(field, cancellationToken);
          await SetRegionalSettingsMessage.WriteAsync(oprot, cancellationToken);
          await oprot.WriteFieldEndAsync(cancellationToken);
        }
        if((NotifyLifecycleHookStatusMessage != null) && __isset.notifyLifecycleHookStatusMessage)
        {
          field.Name = "notifyLifecycleHookStatusMessage";
          field.Type = TType.Struct;
          field.ID = 22;
          await oprot.WriteFieldBeginAsync(field, cancellationToken);
          await NotifyLifecycleHookStatusMessage.WriteAsync(oprot, cancellationToken);
          await oprot.WriteFieldEndAsync(cancellationToken);
        }
        if((NotifyAppBlockStatusMessage != null) && __isset.notifyAppBlockStatusMessage)
        {
          field.Name = "notifyAppBlockStatusMessage";
          field.Type = TType.Struct;
          field.ID = 23;
          await oprot.WriteFieldBeginAsync(field, cancellationToken);
          await NotifyAppBlockStatusMessage.WriteAsync(oprot, cancellationToken);
          await oprot.WriteFieldEndAsync(cancellationToken);
        }
        if((GetUserLogonCertificateMessage != null) && __isset.getUserLogonCertificateMessage)
        {
          field.Name = "getUserLogonCertificateMessage";
          field.Type = TType.Struct;
          field.ID = 24;
          await oprot.WriteFieldBeginAsync(field, cancellationToken);
          await GetUserLogonCertificateMessage.WriteAsync(oprot, cancellationToken);
          await oprot.WriteFieldEndAsync(cancellationToken);
        }
        if((NotifyAppsDeploymentStatusMessage != null) && __isset.notifyAppsDeploymentStatusMessage)
        {
          field.Name = "notifyAppsDeploymentStatusMessage";
          field.Type = TType.Struct;
          // Adding a nested message needs a new ID here, a matching case in ReadAsync, a new
          // backing field, property and Isset bool, and matching steps in DeepCopy, Equals,
          // GetHashCode and ToString.
          field.ID = 25;
          await oprot.WriteFieldBeginAsync(field, cancellationToken);
          await NotifyAppsDeploymentStatusMessage.WriteAsync(oprot, cancellationToken);
          await oprot.WriteFieldEndAsync(cancellationToken);
        }
        // Stop ends the field list, and ReadAsync's loop exits on it. Without it, a reader would
        // take the following bytes as another field header.
        await oprot.WriteFieldStopAsync(cancellationToken);
        // Closes the struct begun with WriteStructBeginAsync; both must stay paired for the
        // nesting to stay correct.
        await oprot.WriteStructEndAsync(cancellationToken);
      }
      finally
      {
        // Releases the depth count whether the write completed, failed or was cancelled.
        oprot.DecrementRecursionDepth();
      }
    }

    /// <summary>
    /// Two ServerMessages are equal when MessageType matches and, for each nested message, both
    /// flags agree and, where raised, the values match under System.Object.Equals. That method
    /// treats two nulls as equal and otherwise uses the nested type's Equals. Values behind a
    /// lowered flag are ignored, so objects that differ only in an unflagged field still compare
    /// equal.
    /// </summary>
    public override bool Equals(object that)
    {
      // The pattern match rejects null and objects of other types, and binds other for the
      // comparisons below.
      if (!(that is ServerMessage other)) return false;
      // Shortcut for the same instance, which avoids walking all twenty-five comparisons.
      if (ReferenceEquals(this, other)) return true;
      // Each clause short-circuits: unequal flags end the test, and a lowered flag on both sides
      // skips the value comparison.
      return System.Object.Equals(MessageType, other.MessageType)
        && ((__isset.notificationMessage == other.__isset.notificationMessage) && ((!__isset.notificationMessage) || (System.Object.Equals(NotificationMessage, other.NotificationMessage))))
        && ((__isset.updateWindowsMessage == other.__isset.updateWindowsMessage) && ((!__isset.updateWindowsMessage) || (System.Object.Equals(UpdateWindowsMessage, other.UpdateWindowsMessage))))
        && ((__isset.switchWindowMessage == other.__isset.switchWindowMessage) && ((!__isset.switchWindowMessage) || (System.Object.Equals(SwitchWindowMessage, other.SwitchWindowMessage))))
        && ((__isset.launchAppMessage == other.__isset.launchAppMessage) && ((!__isset.launchAppMessage) || (System.Object.Equals(LaunchAppMessage, other.LaunchAppMessage))))
        && ((__isset.getWindowsMessage == other.__isset.getWindowsMessage) && ((!__isset.getWindowsMessage) || (System.Object.Equals(GetWindowsMessage, other.GetWindowsMessage))))
        && ((__isset.switchUserModeMessage == other.__isset.switchUserModeMessage) && ((!__isset.switchUserModeMessage) || (System.Object.Equals(SwitchUserModeMessage, other.SwitchUserModeMessage))))
        && ((__isset.getUserModeMessage == other.__isset.getUserModeMessage) && ((!__isset.getUserModeMessage) || (System.Object.Equals(GetUserModeMessage, other.GetUserModeMessage))))
        && ((__isset.getImageBuilderCredentialsMessage == other.__isset.getImageBuilderCredentialsMessage) && ((!__isset.getImageBuilderCredentialsMessage) || (System.Object.Equals(GetImageBuilderCredentialsMessage, other.GetImageBuilderCredentialsMessage))))
        && ((__isset.setStorageOAuthCredentialsMessage == other.__isset.setStorageOAuthCredentialsMessage) && ((!__isset.setStorageOAuthCredentialsMessage) || (System.Object.Equals(SetStorageOAuthCredentialsMessage, other.SetStorageOAuthCredentialsMessage))))
        && ((__isset.setS3DriveInformationMessage == other.__isset.setS3DriveInformationMessage) && ((!__isset.setS3DriveInformationMessage) || (System.Object.Equals(SetS3DriveInformationMessage, other.SetS3DriveInformationMessage))))
        && ((__isset.requestDisplayLogonFormMessage == other.__isset.requestDisplayLogonFormMessage) && ((!__isset.requestDisplayLogonFormMessage) || (System.Object.Equals(RequestDisplayLogonFormMessage, other.RequestDisplayLogonFormMessage))))
        && ((__isset.logonMessage == other.__isset.logonMessage) && ((!__isset.logonMessage) || (System.Object.Equals(LogonMessage, other.LogonMessage))))
        && ((__isset.logonResultMessage == other.__isset.logonResultMessage) && ((!__isset.logonResultMessage) || (System.Object.Equals(LogonResultMessage, other.LogonResultMessage))))
        && ((__isset.switchUserMessage == other.__isset.switchUserMessage) && ((!__isset.switchUserMessage) || (System.Object.Equals(SwitchUserMessage, other.SwitchUserMessage))))
        && ((__isset.addApplicationsMessage == other.__isset.addApplicationsMessage) && ((!__isset.addApplicationsMessage) || (System.Object.Equals(AddApplicationsMessage, other.AddApplicationsMessage))))
        && ((__isset.removeApplicationsMessage == other.__isset.removeApplicationsMessage) && ((!__isset.removeApplicationsMessage) || (System.Object.Equals(RemoveApplicationsMessage, other.RemoveApplicationsMessage))))
        && ((__isset.clearApplicationsMessage == other.__isset.clearApplicationsMessage) && ((!__isset.clearApplicationsMessage) || (System.Object.Equals(ClearApplicationsMessage, other.ClearApplicationsMessage))))
        && ((__isset.notifyUserProfileLoadStatusMessage == other.__isset.notifyUserProfileLoadStatusMessage) && ((!__isset.notifyUserProfileLoadStatusMessage) || (System.Object.Equals(NotifyUserProfileLoadStatusMessage, other.NotifyUserProfileLoadStatusMessage))))
        && ((__isset.getSupportedRegionalSettingsMessage == other.__isset.getSupportedRegionalSettingsMessage) && ((!__isset.getSupportedRegionalSettingsMessage) || (System.Object.Equals(GetSupportedRegionalSettingsMessage, other.GetSupportedRegionalSettingsMessage))))
        && ((__isset.setRegionalSettingsMessage == other.__isset.setRegionalSettingsMessage) && ((!__isset.setRegionalSettingsMessage) || (System.Object.Equals(SetRegionalSettingsMessage, other.SetRegionalSettingsMessage))))
        && ((__isset.notifyLifecycleHookStatusMessage == other.__isset.notifyLifecycleHookStatusMessage) && ((!__isset.notifyLifecycleHookStatusMessage) || (System.Object.Equals(NotifyLifecycleHookStatusMessage, other.NotifyLifecycleHookStatusMessage))))
        && ((__isset.notifyAppBlockStatusMessage == other.__isset.notifyAppBlockStatusMessage) && ((!__isset.notifyAppBlockStatusMessage) || (System.Object.Equals(NotifyAppBlockStatusMessage, other.NotifyAppBlockStatusMessage))))
        && ((__isset.getUserLogonCertificateMessage == other.__isset.getUserLogonCertificateMessage) && ((!__isset.getUserLogonCertificateMessage) || (System.Object.Equals(GetUserLogonCertificateMessage, other.GetUserLogonCertificateMessage))))
        && ((__isset.notifyAppsDeploymentStatusMessage == other.__isset.notifyAppsDeploymentStatusMessage) && ((!__isset.notifyAppsDeploymentStatusMessage) || (System.Object.Equals(NotifyAppsDeploymentStatusMessage, other.NotifyAppsDeploymentStatusMessage))));
    }

    /// <summary>
    /// Folds MessageType and every present nested message into one int with hash = hash * 397 +
    /// part, in field-ID order. With only NotificationMessage present, MessageType hashing to h and
    /// that message to n, the result is (157 * 397 + h) * 397 + n, that is (62329 + h) * 397 + n.
    /// </summary>
    public override int GetHashCode() {
      // 157 seeds the fold, so even a message with no nested parts still mixes MessageType through
      // one multiply.
      int hashcode = 157;
      // unchecked lets the multiply wrap instead of throwing when overflow checking is on.
      // Wrapping is routine here: 62329 * 397 is 24745804, and one more multiply by 397 passes
      // int.MaxValue.
      unchecked {
        // MessageType is always included, matching Equals, which always compares it.
        hashcode = (hashcode * 397) + MessageType.GetHashCode();
        // Skips fields that Equals ignores (lowered flag) and also raised-but-null ones. Under
        // Equals those are equal only to another null, so leaving them out keeps equal objects
        // hashing alike.
        if((NotificationMessage != null) && __isset.notificationMessage)
        {
          hashcode = (hashcode * 397) + NotificationMessage.GetHashCode();
        }
        if((UpdateWindowsMessage != null) && __isset.updateWindowsMessage)
        {
          hashcode = (hashcode * 397) + UpdateWindowsMessage.GetHashCode();
        }
        if((SwitchWindowMessage != null) && __isset.switchWindowMessage)
        {
          hashcode = (hashcode * 397) + SwitchWindowMessage.GetHashCode();
        }
        if((LaunchAppMessage != null) && __isset.launchAppMessage)
        {
          hashcode = (hashcode * 397) + LaunchAppMessage.GetHashCode();
        }
        if((GetWindowsMessage != null) && __isset.getWindowsMessage)
        {
          hashcode = (hashcode * 397) + GetWindowsMessage.GetHashCode();
        }
        if((SwitchUserModeMessage != null) && __isset.switchUserModeMessage)
        {
          hashcode = (hashcode * 397) + SwitchUserModeMessage.GetHashCode();
        }
        if((GetUserModeMessage != null) && __isset.getUserModeMessage)
        {
          hashcode = (hashcode * 397) + GetUserModeMessage.GetHashCode();
        }
        if((GetImageBuilderCredentialsMessage != null) && __isset.getImageBuilderCredentialsMessage)
        {
          hashcode = (hashcode * 397) + GetImageBuilderCredentialsMessage.GetHashCode();
        }
        if((SetStorageOAuthCredentialsMessage != null) && __isset.setStorageOAuthCredentialsMessage)
        {
          hashcode = (hashcode * 397) + SetStorageOAuthCredentialsMessage.GetHashCode();
        }
        if((SetS3DriveInformationMessage != null) && __isset.setS3DriveInformationMessage)
        {
          hashcode = (hashcode * 397) + SetS3DriveInformationMessage.GetHashCode();
        }
        if((RequestDisplayLogonFormMessage != null) && __isset.requestDisplayLogonFormMessage)
        {
          hashcode = (hashcode * 397) + RequestDisplayLogonFormMessage.GetHashCode();
        }
        // A skipped field neither adds a part nor advances the multiplier, so the positions of
        // later fields shift with which earlier ones are present.
        if((LogonMessage != null) && __isset.logonMessage)
        {
          hashcode = (hashcode * 397) + LogonMessage.GetHashCode();
        }
        if((LogonResultMessage != null) && __isset.logonResultMessage)
        {
          hashcode = (hashcode * 397) + LogonResultMessage.GetHashCode();
        }
        if((SwitchUserMessage != null) && __isset.switchUserMessage)
        {
          hashcode = (hashcode * 397) + SwitchUserMessage.GetHashCode();
        }
        if((AddApplicationsMessage != null) && __isset.addApplicationsMessage)
        {
          hashcode = (hashcode * 397) + AddApplicationsMessage.GetHashCode();
        }
        if((RemoveApplicationsMessage != null) && __isset.removeApplicationsMessage)
        {
          hashcode = (hashcode * 397) + RemoveApplicationsMessage.GetHashCode();
        }
        if((ClearApplicationsMessage != null) && __isset.clearApplicationsMessage)
        {
          hashcode = (hashcode * 397) + ClearApplicationsMessage.GetHashCode();
        }
        if((NotifyUserProfileLoadStatusMessage != null) && __isset.notifyUserProfileLoadStatusMessage)
        {
          hashcode = (hashcode * 397) + NotifyUserProfileLoadStatusMessage.GetHashCode();
        }
        if((GetSupportedRegionalSettingsMessage != null) && __isset.getSupportedRegionalSettingsMessage)
        {
          hashcode = (hashcode * 397) + GetSupportedRegionalSettingsMessage.GetHashCode();
        }
        if((SetRegionalSettingsMessage != null) && __isset.setRegionalSettingsMessage)
        {
          hashcode = (hashcode * 397) + SetRegionalSettingsMessage.GetHashCode();
        }
        if((NotifyLifecycleHookStatusMessage != null) && __isset.notifyLifecycleHookStatusMessage)
        {
          hashcode = (hashcode * 397) + NotifyLifecycleHookStatusMessage.GetHashCode();
        }
        if((NotifyAppBlockStatusMessage != null) && __isset.notifyAppBlockStatusMessage)
        {
          hashcode = (hashcode * 397) + NotifyAppBlockStatusMessage.GetHashCode();
        }
        if((GetUserLogonCertificateMessage != null) && __isset.getUserLogonCertificateMessage)
        {
          hashcode = (hashcode * 397) + GetUserLogonCertificateMessage.GetHashCode();
        }
        // The last step for field 25; messages that each set a different single nested field with
        // equal hashes can share a hash, and Equals still tells them apart through the flags.
        if((NotifyAppsDeploymentStatusMessage != null) && __isset.notifyAppsDeploymentStatusMessage)
        {
          hashcode = (hashcode * 397) + NotifyAppsDeploymentStatusMessage.GetHashCode();
        }
      }
      // Returns the wrapped value; it can be negative after overflow.
      return hashcode;
    }

    /// <summary>
    /// Builds a readable dump: the type name, MessageType, then a name and value pair for each
    /// present nested message in field-ID order, closed by a parenthesis. Each value appends itself
    /// to the shared StringBuilder through a ToString(StringBuilder) overload instead of returning
    /// a separate string.
    /// </summary>
    public override string ToString()
    {
      // tmp269 collects the whole dump and is turned into a string once, at the end.
      var tmp269 = new StringBuilder("ServerMessage(");
      tmp269.Append(", MessageType: ");
      // The enum is appended through an overload that takes the StringBuilder, not through the
      // parameterless ToString.
      MessageType.ToString(tmp269);
      // Same presence test as WriteAsync, so the dump lists exactly the nested messages a write
      // would emit.
      if((NotificationMessage != null) && __isset.notificationMessage)
      {
        tmp269.Append(", NotificationMessage: ");
        NotificationMessage.ToString(tmp269);
      }
      if((UpdateWindowsMessage != null) && __isset.updateWindowsMessage)
      {
        tmp269.Append(", UpdateWindowsMessage: ");
        UpdateWindowsMessage.ToString(tmp269);
      }
      if((SwitchWindowMessage != null) && __isset.switchWindowMessage)
      {
        tmp269.Append(", SwitchWindowMessage: ");
        SwitchWindowMessage.ToString(tmp269);
      }
      if((LaunchAppMessage != null) && __isset.launchAppMessage)
      {
        tmp269.Append(", LaunchAppMessage: ");
        LaunchAppMessage.ToString(tmp269);
      }
      if((GetWindowsMessage != null) && __isset.getWindowsMessage)
      {
        tmp269.Append(", GetWindowsMessage: ");
        GetWindowsMessage.ToString(tmp269);
      }
      if((SwitchUserModeMessage != null) && __isset.switchUserModeMessage)
      {
        tmp269.Append(", SwitchUserModeMessage: ");
        SwitchUserModeMessage.ToString(tmp269);
      }
      if((GetUserModeMessage != null) && __isset.getUserModeMessage)
      {
        tmp269.Append(", GetUserModeMessage: ");
        GetUserModeMessage.ToString(tmp269);
      }
      if((GetImageBuilderCredentialsMessage != null) && __isset.getImageBuilderCredentialsMessage)
      {
        tmp269.Append(", GetImageBuilderCredentialsMessage: ");
        GetImageBuilderCredentialsMessage.ToString(tmp269);
      }
      if((SetStorageOAuthCredentialsMessage != null) && __isset.setStorageOAuthCredentialsMessage)
      {
        tmp269.Append(", SetStorageOAuthCredentialsMessage: ");
        SetStorageOAuthCredentialsMessage.ToString(tmp269);
      }
      if((SetS3DriveInformationMessage != null) && __isset.setS3DriveInformationMessage)
      {
        tmp269.Append(", SetS3DriveInformationMessage: ");
        SetS3DriveInformationMessage.ToString(tmp269);
      }
      if((RequestDisplayLogonFormMessage != null) && __isset.requestDisplayLogonFormMessage)
      {
        tmp269.Append(", RequestDisplayLogonFormMessage: ");
        RequestDisplayLogonFormMessage.ToString(tmp269);
      }
      // LogonMessage, when present, is dumped in full by its own ToString(StringBuilder), so its
      // contents appear in the output.
      if((LogonMessage != null) && __isset.logonMessage)
      {
        tmp269.Append(", LogonMessage: ");
        LogonMessage.ToString(tmp269);
      }
      if((LogonResultMessage != null) && __isset.logonResultMessage)
      {
        tmp269.Append(", LogonResultMessage: ");
        LogonResultMessage.ToString(tmp269);
      }
      if((SwitchUserMessage != null) && __isset.switchUserMessage)
      {
        tmp269.Append(", SwitchUserMessage: ");
        SwitchUserMessage.ToString(tmp269);
      }
      if((AddApplicationsMessage != null) && __isset.addApplicationsMessage)
      {
        tmp269.Append(", AddApplicationsMessage: ");
        AddApplicationsMessage.ToString(tmp269);
      }
      if((RemoveApplicationsMessage != null) && __isset.removeApplicationsMessage)
      {
        tmp269.Append(", RemoveApplicationsMessage: ");
        RemoveApplicationsMessage.ToString(tmp269);
      }
      if((ClearApplicationsMessage != null) && __isset.clearApplicationsMessage)
      {
        tmp269.Append(", ClearApplicationsMessage: ");
        ClearApplicationsMessage.ToString(tmp269);
      }
      if((NotifyUserProfileLoadStatusMessage != null) && __isset.notifyUserProfileLoadStatusMessage)
      {
        tmp269.Append(", NotifyUserProfileLoadStatusMessage: ");
        NotifyUserProfileLoadStatusMessage.ToString(tmp269);
      }
      if((GetSupportedRegionalSettingsMessage != null) && __isset.getSupportedRegionalSettingsMessage)
      {
        tmp269.Append(", GetSupportedRegionalSettingsMessage: ");
        GetSupportedRegionalSettingsMessage.ToString(tmp269);
      }
      if((SetRegionalSettingsMessage != null) && __isset.setRegionalSettingsMessage)
      {
        tmp269.Append(", SetRegionalSettingsMessage: ");
        SetRegionalSettingsMessage.ToString(tmp269);
      }
      if((NotifyLifecycleHookStatusMessage != null) && __isset.notifyLifecycleHookStatusMessage)
      {
        tmp269.Append(", NotifyLifecycleHookStatusMessage: ");
        NotifyLifecycleHookStatusMessage.ToString(tmp269);
      }
      if((NotifyAppBlockStatusMessage != null) && __isset.notifyAppBlockStatusMessage)
      {
        tmp269.Append(", NotifyAppBlockStatusMessage: ");
        NotifyAppBlockStatusMessage.ToString(tmp269);
      }
      if((GetUserLogonCertificateMessage != null) && __isset.getUserLogonCertificateMessage)
      {
        tmp269.Append(", GetUserLogonCertificateMessage: ");
        GetUserLogonCertificateMessage.ToString(tmp269);
      }
      // The last optional entry; a message with only MessageType set produces just the type name,
      // MessageType and the closing parenthesis.
      if((NotifyAppsDeploymentStatusMessage != null) && __isset.notifyAppsDeploymentStatusMessage)
      {
        tmp269.Append(", NotifyAppsDeploymentStatusMessage: ");
        NotifyAppsDeploymentStatusMessage.ToString(tmp269);
      }
      // The char overload of Append closes the list that the constructor opened.
      tmp269.Append(')');
      // The builder is turned into a string only here, so nested values never build strings of
      // their own.
      return tmp269.ToString();
    }
  }

}
