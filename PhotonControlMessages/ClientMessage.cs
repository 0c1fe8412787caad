/*
 * Holds one client control message: a required message type and request id, plus up to fourteen
 * optional request or response payloads. Each payload sits in a backing field paired with a flag
 * in the Isset struct. The property setters raise those flags. DeepCopy, WriteAsync, GetHashCode
 * and ToString treat a payload as present only when its flag is raised and its value is non-null,
 * while Equals goes by the flag. ReadAsync rebuilds an instance from a Thrift protocol by
 * dispatching on field IDs 1 to 16, and WriteAsync emits the same IDs in ascending order, so the
 * two must change together whenever a field is added or renumbered.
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
  /// The ClientMesage structure is used for storing the message type and each union message
  /// </summary>
  public class ClientMessage : TBase, TUnionBase
  {
    /// <summary>
    /// Payload storage, one field per field ID 3 to 16. Go through the properties rather than these
    /// fields: writing a field directly leaves its __isset flag unchanged, and WriteAsync,
    /// DeepCopy, Equals, GetHashCode and ToString all consult that flag.
    /// </summary>
    private LaunchAppRequest _launchAppReq;
    private SwitchWindowRequest _switchWindowReq;
    private GetWindowsRequest _getWindowsReq;
    private SwitchUserModeRequest _swithchUserModeReq;
    private GetUserModeRequest _getUserModeReq;
    private GetImageBuilderCredentialsRequest _getImageBuilderCredentialsReq;
    private SetStorageOAuthCredentialsRequest _setStorageOAuthCredentialsReq;
    private SetS3DriveInformationRequest _setS3DriveInformationReq;
    private LogonRequest _logonReq;
    private SwitchUserRequest _switchUserReq;
    private SetRegionalSettingsRequest _setRegionalSettingsRequest;
    private GetSupportedRegionalSettingsRequest _getSupportedRegionalSettingsRequest;
    private SmartCardLogonRequest _smartCardLogonRequest;
    private GetUserLogonCertificateResponse _getUserLogonCertificateResponse;

    /// <summary>
    /// Presence flags for the payloads. Isset is a struct exposed as a public field, so statements
    /// such as __isset.logonReq = true change this instance's flags in place. If this became a
    /// property, a getter would hand back a copy and the setters below would no longer compile. A
    /// caller can lower a flag here to make a payload count as absent without nulling it.
    /// </summary>
    public Isset __isset;

    /// <summary>
    /// The client message type that is received from the client.
    /// 
    /// </summary>
    /// <seealso cref="ClientMessageType"/>
    public ClientMessageType MessageType { get; set; }

    /// <summary>
    /// The id that identifies this request uniquely across all client request.
    /// Client can use this to match the incoming response to the outgoing request.
    /// 
    /// </summary>
    public string RequestId { get; set; }

    /// <summary>
    /// Request to launch an application.  MessageType/RequestType : LAUNCH_APP_REQUEST
    /// </summary>
    public LaunchAppRequest LaunchAppReq
    {
      get
      {
        return _launchAppReq;
      }
      set
      {
        // The flag is raised before the value is stored, and it is raised even when value is null.
        // A flagged null is still left out by WriteAsync, DeepCopy, GetHashCode and ToString,
        // which also require a non-null value. Equals, however, compares the flag itself.
        __isset.launchAppReq = true;
        this._launchAppReq = value;
      }
    }

    /// <summary>
    /// Request to switch window.  MessageType/RequestType : SWITCH_WINDOW_REQUEST
    /// </summary>
    public SwitchWindowRequest SwitchWindowReq
    {
      get
      {
        return _switchWindowReq;
      }
      set
      {
        __isset.switchWindowReq = true;
        this._switchWindowReq = value;
      }
    }

    /// <summary>
    /// Request to get the list of windows.  MessageType/RequestType : GET_WINDOWS_REQUEST
    /// </summary>
    public GetWindowsRequest GetWindowsReq
    {
      get
      {
        return _getWindowsReq;
      }
      set
      {
        __isset.getWindowsReq = true;
        this._getWindowsReq = value;
      }
    }

    /// <summary>
    /// Request to switch user mode between Administrator to Standard.  
    /// MessageType/RequestType : SWITCH_USER_MODE_REQUEST
    /// 
    /// </summary>
    public SwitchUserModeRequest SwithchUserModeReq
    {
      get
      {
        return _swithchUserModeReq;
      }
      set
      {
        // The field, flag and property names use the spelling swithch as they stand, and
        // WriteAsync sends swithchUserModeReq as this field's Thrift name. Renaming only the C#
        // members therefore leaves the name in the output unchanged.
        __isset.swithchUserModeReq = true;
        this._swithchUserModeReq = value;
      }
    }

    /// <summary>
    /// Request to get the current user mode
    /// MessageType/RequestType : GET_USER_MODE_REQUEST
    /// 
    /// </summary>
    public GetUserModeRequest GetUserModeReq
    {
      get
      {
        return _getUserModeReq;
      }
      set
      {
        __isset.getUserModeReq = true;
        this._getUserModeReq = value;
      }
    }

    /// <summary>
    /// Request to get the ImageBuilder Credentilas
    /// MessageType/RequestType : REQ_GET_IMAGE_BUILDER_CREDENTIALS
    /// 
    /// </summary>
    public GetImageBuilderCredentialsRequest GetImageBuilderCredentialsReq
    {
      get
      {
        return _getImageBuilderCredentialsReq;
      }
      set
      {
        __isset.getImageBuilderCredentialsReq = true;
        this._getImageBuilderCredentialsReq = value;
      }
    }

    /// <summary>
    /// Request to set Storage OAuth Credentials
    /// MessageType/RequestType : REQ_SET_STORAGE_OAUTH_CREDENTIALS
    /// 
    /// </summary>
    public SetStorageOAuthCredentialsRequest SetStorageOAuthCredentialsReq
    {
      get
      {
        return _setStorageOAuthCredentialsReq;
      }
      set
      {
        __isset.setStorageOAuthCredentialsReq = true;
        this._setStorageOAuthCredentialsReq = value;
      }
    }

    /// <summary>
    /// Request to set s3drive information
    /// MessageType/RequestType : REQ_SET_S3_DRIVE_INFORMATION_REQUEST
    /// 
    /// </summary>
    public SetS3DriveInformationRequest SetS3DriveInformationReq
    {
      get
      {
        return _setS3DriveInformationReq;
      }
      set
      {
        __isset.setS3DriveInformationReq = true;
        this._setS3DriveInformationReq = value;
      }
    }

    /// <summary>
    /// Request to logon to the session
    /// MessageType/RequestType : LOGON_REQUEST
    /// 
    /// </summary>
    public LogonRequest LogonReq
    {
      get
      {
        return _logonReq;
      }
      set
      {
        // Assigning one payload does not lower any other payload's flag. Several payloads can be
        // flagged on one instance, and each of them is written, copied, hashed and printed when
        // present.
        __isset.logonReq = true;
        this._logonReq = value;
      }
    }

    /// <summary>
    /// Request to switch user
    /// MessageType/RequestType : SWITCH_USER_REQUEST
    /// 
    /// </summary>
    public SwitchUserRequest SwitchUserReq
    {
      get
      {
        return _switchUserReq;
      }
      set
      {
        __isset.switchUserReq = true;
        this._switchUserReq = value;
      }
    }

    /// <summary>
    /// Request to set User regional settings
    /// MessageType/RequestType : REQ_SET_REGIONAL_SETTINGS
    /// 
    /// </summary>
    public SetRegionalSettingsRequest SetRegionalSettingsRequest
    {
      get
      {
        return _setRegionalSettingsRequest;
      }
      set
      {
        __isset.setRegionalSettingsRequest = true;
        this._setRegionalSettingsRequest = value;
      }
    }

    /// <summary>
    /// Request to get supported regional settings
    /// MessageType/RequestType : REQ_GET_SUPPORTED_REGIONAL_SETTINGS
    /// 
    /// </summary>
    public GetSupportedRegionalSettingsRequest GetSupportedRegionalSettingsRequest
    {
      get
      {
        return _getSupportedRegionalSettingsRequest;
      }
      set
      {
        __isset.getSupportedRegionalSettingsRequest = true;
        this._getSupportedRegionalSettingsRequest = value;
      }
    }

    /// <summary>
    /// Request to logon to the session using smart card
    /// MessageType/RequestType : SMART_CARD_LOGON_REQUEST
    /// 
    /// </summary>
    public SmartCardLogonRequest SmartCardLogonRequest
    {
      get
      {
        return _smartCardLogonRequest;
      }
      set
      {
        __isset.smartCardLogonRequest = true;
        this._smartCardLogonRequest = value;
      }
    }

    /// <summary>
    /// User logon certificate sent to client
    /// MessageType/RequestType : GET_USER_LOGON_CERTIFICATE_RESPONSE
    /// 
    /// </summary>
    public GetUserLogonCertificateResponse GetUserLogonCertificateResponse
    {
      get
      {
        return _getUserLogonCertificateResponse;
      }
      set
      {
        __isset.getUserLogonCertificateResponse = true;
        this._getUserLogonCertificateResponse = value;
      }
    }

    /// <summary>
    /// Leaves MessageType at its enum default (underlying value 0), RequestId null and every Isset
    /// flag false. This is the state ReadAsync expects to start from if the result should hold only
    /// what was read.
    /// </summary>
    public ClientMessage()
    {
    }

    /// <summary>
    /// Sets the two fields that ReadAsync treats as required. It first runs the parameterless
    /// constructor, whose body is empty.
    /// </summary>
    public ClientMessage(ClientMessageType messageType, string requestId) : this()
    {
      this.MessageType = messageType;
      this.RequestId = requestId;
    }

    /// <summary>
    /// Builds a new instance field by field. MessageType is an enum value and RequestId is an
    /// immutable string, so both are assigned directly. Each present payload is duplicated through
    /// its own DeepCopy and cast back to its type.
    /// </summary>
    public ClientMessage DeepCopy()
    {
      var tmp15 = new ClientMessage();
      tmp15.MessageType = this.MessageType;
      // A null RequestId is simply not assigned, so the copy's property stays at its default null.
      if((RequestId != null))
      {
        tmp15.RequestId = this.RequestId;
      }
      if((LaunchAppReq != null) && __isset.launchAppReq)
      {
        // Assigning through the property raises the copy's flag. The statement that follows then
        // overwrites that flag with the source's flag.
        tmp15.LaunchAppReq = (LaunchAppRequest)this.LaunchAppReq.DeepCopy();
      }
      // The flag is copied even when no value was. Example: a source whose LaunchAppReq was
      // assigned null has the flag raised and a null value. The copy gets the same raised flag and
      // null value, so Equals still reports the two as equal.
      tmp15.__isset.launchAppReq = this.__isset.launchAppReq;
      if((SwitchWindowReq != null) && __isset.switchWindowReq)
      {
        tmp15.SwitchWindowReq = (SwitchWindowRequest)this.SwitchWindowReq.DeepCopy();
      }
      tmp15.__isset.switchWindowReq = this.__isset.switchWindowReq;
      if((GetWindowsReq != null) && __isset.getWindowsReq)
      {
        tmp15.GetWindowsReq = (GetWindowsRequest)this.GetWindowsReq.DeepCopy();
      }
      tmp15.__isset.getWindowsReq = this.__isset.getWindowsReq;
      if((SwithchUserModeReq != null) && __isset.swithchUserModeReq)
      {
        tmp15.SwithchUserModeReq = (SwitchUserModeRequest)this.SwithchUserModeReq.DeepCopy();
      }
      tmp15.__isset.swithchUserModeReq = this.__isset.swithchUserModeReq;
      if((GetUserModeReq != null) && __isset.getUserModeReq)
      {
        tmp15.GetUserModeReq = (GetUserModeRequest)this.GetUserModeReq.DeepCopy();
      }
      tmp15.__isset.getUserModeReq = this.__isset.getUserModeReq;
      if((GetImageBuilderCredentialsReq != null) && __isset.getImageBuilderCredentialsReq)
      {
        tmp15.GetImageBuilderCredentialsReq = (GetImageBuilderCredentialsRequest)this.GetImageBuilderCredentialsReq.DeepCopy();
      }
      tmp15.__isset.getImageBuilderCredentialsReq = this.__isset.getImageBuilderCredentialsReq;
      if((SetStorageOAuthCredentialsReq != null) && __isset.setStorageOAuthCredentialsReq)
      {
        tmp15.SetStorageOAuthCredentialsReq = (SetStorageOAuthCredentialsRequest)this.SetStorageOAuthCredentialsReq.DeepCopy();
      }
      tmp15.__isset.setStorageOAuthCredentialsReq = this.__isset.setStorageOAuthCredentialsReq;
      if((SetS3DriveInformationReq != null) && __isset.setS3DriveInformationReq)
      {
        tmp15.SetS3DriveInformationReq = (SetS3DriveInformationRequest)this.SetS3DriveInformationReq.DeepCopy();
      }
      tmp15.__isset.setS3DriveInformationReq = this.__isset.setS3DriveInformationReq;
      if((LogonReq != null) && __isset.logonReq)
      {
        tmp15.LogonReq = (LogonRequest)this.LogonReq.DeepCopy();
      }
      tmp15.__isset.logonReq = this.__isset.logonReq;
      if((SwitchUserReq != null) && __isset.switchUserReq)
      {
        tmp15.SwitchUserReq = (SwitchUserRequest)this.SwitchUserReq.DeepCopy();
      }
      tmp15.__isset.switchUserReq = this.__isset.switchUserReq;
      // This property shares its name with its type. The this. qualifier makes the member
      // reference explicit, while the cast on the following line names the type.
      if((this.SetRegionalSettingsRequest != null) && __isset.setRegionalSettingsRequest)
      {
        tmp15.SetRegionalSettingsRequest = (SetRegionalSettingsRequest)this.SetRegionalSettingsRequest.DeepCopy();
      }
      tmp15.__isset.setRegionalSettingsRequest = this.__isset.setRegionalSettingsRequest;
      if((this.GetSupportedRegionalSettingsRequest != null) && __isset.getSupportedRegionalSettingsRequest)
      {
        tmp15.GetSupportedRegionalSettingsRequest = (GetSupportedRegionalSettingsRequest)this.GetSupportedRegionalSettingsRequest.DeepCopy();
      }
      tmp15.__isset.getSupportedRegionalSettingsRequest = this.__isset.getSupportedRegionalSettingsRequest;
      if((this.SmartCardLogonRequest != null) && __isset.smartCardLogonRequest)
      {
        tmp15.SmartCardLogonRequest = (SmartCardLogonRequest)this.SmartCardLogonRequest.DeepCopy();
      }
      tmp15.__isset.smartCardLogonRequest = this.__isset.smartCardLogonRequest;
      if((this.GetUserLogonCertificateResponse != null) && __isset.getUserLogonCertificateResponse)
      {
        tmp15.GetUserLogonCertificateResponse = (GetUserLogonCertificateResponse)this.GetUserLogonCertificateResponse.DeepCopy();
      }
      tmp15.__isset.getUserLogonCertificateResponse = this.__isset.getUserLogonCertificateResponse;
      return tmp15;
    }

    /// <summary>
    /// Fills this instance from iprot by reading field headers until a Stop marker, accepting
    /// fields in any order. Payloads already on the instance are kept unless the incoming data
    /// carries the same field ID. Read into a fresh instance to end up with only what was sent.
    /// </summary>
    public async global::System.Threading.Tasks.Task ReadAsync(TProtocol iprot, CancellationToken cancellationToken)
    {
      // Raises the protocol's nesting count for this struct, and each nested payload read raises
      // it again. The protocol uses this count to cap how deeply structs may nest. The decrement
      // in finally restores the count even when a read throws or the token cancels.
      iprot.IncrementRecursionDepth();
      try
      {
        // The two required fields are tracked in locals and checked only after the whole struct
        // has been consumed.
        bool isset_messageType = false;
        bool isset_requestId = false;
        TField field;
        // The struct header must be read before the first field header. ReadStructEndAsync below
        // closes it.
        await iprot.ReadStructBeginAsync(cancellationToken);
        while (true)
        {
          field = await iprot.ReadFieldBeginAsync(cancellationToken);
          // The loop ends only on a Stop field, which WriteAsync emits last.
          if (field.Type == TType.Stop)
          { 
            break;
          }
          // Each known ID is accepted only with its declared wire type. A mismatch is skipped
          // instead of failing. For example, an ID 11 field sent as a string leaves LogonReq and
          // its flag untouched.
          switch (field.ID)
          {
            case 1:
              if (field.Type == TType.I32) {
                // The 32-bit value is cast without validation, so an integer with no matching
                // ClientMessageType member is stored as is.
                MessageType = (ClientMessageType)await iprot.ReadI32Async(cancellationToken);
                isset_messageType = true;
              } else { 
                // SkipAsync consumes the whole value of the given type, including nested structs
                // and containers, so the next ReadFieldBeginAsync starts on a field header.
                await TProtocolUtil.SkipAsync(iprot, field.Type, cancellationToken);
              }
              break;
            case 2:
              if (field.Type == TType.String) {
                RequestId = await iprot.ReadStringAsync(cancellationToken);
                isset_requestId = true;
              } else { 
                await TProtocolUtil.SkipAsync(iprot, field.Type, cancellationToken);
              }
              break;
            case 3:
              if (field.Type == TType.Struct) {
                // A new payload object is assigned first, which raises its flag, and then filled
                // from the stream. If the same ID arrives twice, the later struct replaces the
                // earlier one. If the nested read throws, the partly filled object stays assigned.
                LaunchAppReq = new LaunchAppRequest();
                await LaunchAppReq.ReadAsync(iprot, cancellationToken);
              } else { 
                await TProtocolUtil.SkipAsync(iprot, field.Type, cancellationToken);
              }
              break;
            case 4:
              if (field.Type == TType.Struct) {
                SwitchWindowReq = new SwitchWindowRequest();
                await SwitchWindowReq.ReadAsync(iprot, cancellationToken);
              } else { 
                await TProtocolUtil.SkipAsync(iprot, field.Type, cancellationToken);
              }
              break;
            case 5:
              if (field.Type == TType.Struct) {
                GetWindowsReq = new GetWindowsRequest();
                await GetWindowsReq.ReadAsync(iprot, cancellationToken);
              } else { 
                await TProtocolUtil.SkipAsync(iprot, field.Type, cancellationToken);
              }
              break;
            case 6:
              if (field.Type == TType.Struct) {
                SwithchUserModeReq = new SwitchUserModeRequest();
                await SwithchUserModeReq.ReadAsync(iprot, cancellationToken);
              } else { 
                await TProtocolUtil.SkipAsync(iprot, field.Type, cancellationToken);
              }
              break;
            case 7:
              if (field.Type == TType.Struct) {
                GetUserModeReq = new GetUserModeRequest();
                await GetUserModeReq.ReadAsync(iprot, cancellationToken);
              } else { 
                await TProtocolUtil.SkipAsync(iprot, field.Type, cancellationToken);
              }
              break;
            case 8:
              if (field.Type == TType.Struct) {
                GetImageBuilderCredentialsReq = new GetImageBuilderCredentialsRequest();
                await GetImageBuilderCredentialsReq.ReadAsync(iprot, cancellationToken);
              } else { 
                await TProtocolUtil.SkipAsync(iprot, field.Type, cancellationToken);
              }
              break;
            case 9:
              if (field.Type == TType.Struct) {
                SetStorageOAuthCredentialsReq = new SetStorageOAuthCredentialsRequest();
                await SetStorageOAuthCredentialsReq.ReadAsync(iprot, cancellationToken);
              } else { 
                await TProtocolUtil.SkipAsync(iprot, field.Type, cancellationToken);
              }
              break;
            case 10:
              if (field.Type == TType.Struct) {
                SetS3DriveInformationReq = new SetS3DriveInformationRequest();
                await SetS3DriveInformationReq.ReadAsync(iprot, cancellationToken);
              } else { 
                await TProtocolUtil.SkipAsync(iprot, field.Type, cancellationToken);
              }
              break;
            case 11:
              if (field.Type == TType.Struct) {
                LogonReq = new LogonRequest();
                await LogonReq.ReadAsync(iprot, cancellationToken);
              } else { 
                await TProtocolUtil.SkipAsync(iprot, field.Type, cancellationToken);
              }
              break;
            case 12:
              if (field.Type == TType.Struct) {
                SwitchUserReq = new SwitchUserRequest();
                await SwitchUserReq.ReadAsync(iprot, cancellationToken);
              } else { 
                await TProtocolUtil.SkipAsync(iprot, field.Type, cancellationToken);
              }
              break;
            case 13:
              if (field.Type == TType.Struct) {
                this.SetRegionalSettingsRequest = new SetRegionalSettingsRequest();
                await this.SetRegionalSettingsRequest.ReadAsync(iprot, cancellationToken);
              } else { 
                await TProtocolUtil.SkipAsync(iprot, field.Type, cancellationToken);
              }
              break;
            case 14:
              if (field.Type == TType.Struct) {
                this.GetSupportedRegionalSettingsRequest = new GetSupportedRegionalSettingsRequest();
                await this.GetSupportedRegionalSettingsRequest.ReadAsync(iprot, cancellationToken);
              } else { 
                await TProtocolUtil.SkipAsync(iprot, field.Type, cancellationToken);
              }
              break;
            case 15:
              if (field.Type == TType.Struct) {
                this.SmartCardLogonRequest = new SmartCardLogonRequest();
                await this.SmartCardLogonRequest.ReadAsync(iprot, cancellationToken);
              } else { 
                await TProtocolUtil.SkipAsync(iprot, field.Type, cancellationToken);
              }
              break;
            case 16:
              if (field.Type == TType.Struct) {
                this.GetUserLogonCertificateResponse = new GetUserLogonCertificateResponse();
                await this.GetUserLogonCertificateResponse.ReadAsync(iprot, cancellationToken);
              } else { 
                await TProtocolUtil.SkipAsync(iprot, field.Type, cancellationToken);
              }
              break;
            // IDs outside 1 to 16 are consumed and ignored, so data carrying additional fields
            // still parses.
            default: 
              await TProtocolUtil.SkipAsync(iprot, field.Type, cancellationToken);
              break;
          }

          await iprot.ReadFieldEndAsync(cancellationToken);
        }

        // Closing the struct here matches the ReadStructBeginAsync call above.
        await iprot.ReadStructEndAsync(cancellationToken);
        // Both required checks run after the struct has been fully consumed. Any fields already
        // read stay on this instance when INVALID_DATA is thrown. Example: a struct carrying only
        // fields 1 and 11 sets MessageType and LogonReq and then fails on the RequestId check.
        if (!isset_messageType)
          throw new TProtocolException(TProtocolException.INVALID_DATA);
        if (!isset_requestId)
          throw new TProtocolException(TProtocolException.INVALID_DATA);
      }
      finally
      {
        // Runs on success, on exception and on cancellation, keeping the protocol's nesting count
        // balanced with the increment above.
        iprot.DecrementRecursionDepth();
      }
    }

    /// <summary>
    /// Serializes this instance in ascending field ID order and ends with a Stop field, which is
    /// what ReadAsync's loop waits for. MessageType is always written, but RequestId is written
    /// only when it is non-null. Because ReadAsync throws INVALID_DATA when field 2 is absent, set
    /// RequestId before writing a message that this class will read back.
    /// </summary>
    public async global::System.Threading.Tasks.Task WriteAsync(TProtocol oprot, CancellationToken cancellationToken)
    {
      oprot.IncrementRecursionDepth();
      try
      {
        // The struct name is passed to the protocol along with the header. Field IDs and types,
        // not names, are what ReadAsync dispatches on.
        var struc = new TStruct("ClientMessage");
        await oprot.WriteStructBeginAsync(struc, cancellationToken);
        // A single TField is reused for every field. Each block overwrites Name, Type and ID
        // before calling WriteFieldBeginAsync, so any new block must set all three.
        var field = new TField();
        field.Name = "messageType";
        field.Type = TType.I32;
        field.ID = 1;
        await oprot.WriteFieldBeginAsync(field, cancellationToken);
        // The enum is written as its underlying 32-bit integer, which ReadAsync casts back.
        await oprot.WriteI32Async((int)MessageType, cancellationToken);
        await oprot.WriteFieldEndAsync(cancellationToken);
        if (RequestId != null)
        {
          field.Name = "requestId";
          field.Type = TType.String;
          field.ID = 2;
          await oprot.WriteFieldBeginAsync(field, cancellationToken);
          await oprot.WriteStringAsync(RequestId, cancellationToken);
          await oprot.WriteFieldEndAsync(cancellationToken);
        }
        // A payload is written only when its flag is raised and its value is non-null. Lowering
        // the flag or nulling the value leaves field 3 out of the output.
        if (LaunchAppReq != null && __isset.launchAppReq)
        {
          field.Name = "launchAppReq";
          field.Type = TType.Struct;
          field.ID = 3;
          await oprot.WriteFieldBeginAsync(field, cancellationToken);
          await LaunchAppReq.WriteAsync(oprot, cancellationToken);
          await oprot.WriteFieldEndAsync(cancellationToken);
        }
        if (SwitchWindowReq != null && __isset.switchWindowReq)
        {
          field.Name = "switchWindowReq";
          field.Type = TType.Struct;
          field.ID = 4;
          await oprot.WriteFieldBeginAsync(field, cancellationToken);
          await SwitchWindowReq.WriteAsync(oprot, cancellationToken);
          await oprot.WriteFieldEndAsync(cancellationToken);
        }
        if (GetWindowsReq != null && __isset.getWindowsReq)
        {
          field.Name = "getWindowsReq";
          field.Type = TType.Struct;
          field.ID = 5;
          await oprot.WriteFieldBeginAsync(field, cancellationToken);
          await GetWindowsReq.WriteAsync(oprot, cancellationToken);
          await oprot.WriteFieldEndAsync(cancellationToken);
        }
        if (SwithchUserModeReq != null && __isset.swithchUserModeReq)
        {
          field.Name = "swithchUserModeReq";
          field.Type = TType.Struct;
          field.ID = 6;
          await oprot.WriteFieldBeginAsync(field, cancellationToken);
          await SwithchUserModeReq.WriteAsync(oprot, cancellationToken);
          await oprot.WriteFieldEndAsync(cancellationToken);
        }
        if (GetUserModeReq != null && __isset.getUserModeReq)
        {
          field.Name = "getUserModeReq";
          field.Type = TType.Struct;
          field.ID = 7;
          await oprot.WriteFieldBeginAsync(field, cancellationToken);
          await GetUserModeReq.WriteAsync(oprot, cancellationToken);
          await oprot.WriteFieldEndAsync(cancellationToken);
        }
        if (GetImageBuilderCredentialsReq != null && __isset.getImageBuilderCredentialsReq)
        {
          field.Name = "getImageBuilderCredentialsReq";
          field.Type = TType.Struct;
          field.ID = 8;
          await oprot.WriteFieldBeginAsync(field, cancellationToken);
          await GetImageBuilderCredentialsReq.WriteAsync(oprot, cancellationToken);
          await oprot.WriteFieldEndAsync(cancellationToken);
        }
        if (SetStorageOAuthCredentialsReq != null && __isset.setStorageOAuthCredentialsReq)
        {
          field.Name = "setStorageOAuthCredentialsReq";
          field.Type = TType.Struct;
          field.ID = 9;
          await oprot.WriteFieldBeginAsync(field, cancellationToken);
          await SetStorageOAuthCredentialsReq.WriteAsync(oprot, cancellationToken);
          await oprot.WriteFieldEndAsync(cancellationToken);
        }
        if (SetS3DriveInformationReq != null && __isset.setS3DriveInformationReq)
        {
          field.Name = "setS3DriveInformationReq";
          field.Type = TType.Struct;
          field.ID = 10;
          await oprot.WriteFieldBeginAsync(field, cancellationToken);
          await SetS3DriveInformationReq.WriteAsync(oprot, cancellationToken);
          await oprot.WriteFieldEndAsync(cancellationToken);
        }
        if (LogonReq != null && __isset.logonReq)
        {
          field.Name = "logonReq";
          field.Type = TType.Struct;
          field.ID = 11;
          await oprot.WriteFieldBeginAsync(field, cancellationToken);
          await LogonReq.WriteAsync(oprot, cancellationToken);
          await oprot.WriteFieldEndAsync(cancellationToken);
        }
        if (SwitchUserReq != null && __isset.switchUserReq)
        {
          field.Name = "switchUserReq";
          field.Type = TType.Struct;
          field.ID = 12;
          await oprot.WriteFieldBeginAsync(field, cancellationToken);
          await SwitchUserReq.WriteAsync(oprot, cancellationToken);
          await oprot.WriteFieldEndAsync(cancellationToken);
        }
        if (this.SetRegionalSettingsRequest != null && __isset.setRegionalSettingsRequest)
        {
          field.Name = "setRegionalSettingsRequest";
          field.Type = TType.Struct;
          field.ID = 13;
          await oprot.WriteFieldBeginAsync(field, cancellationToken);
          await this.SetRegionalSettingsRequest.WriteAsync(oprot, cancellationToken);
          await oprot.WriteFieldEndAsync(cancellationToken);
        }
        if (this.GetSupportedRegionalSettingsRequest != null && __isset.getSupportedRegionalSettingsRequest)
        {
          field.Name = "getSupportedRegionalSettingsRequest";
          field.Type = TType.Struct;
          field.ID = 14;
          await oprot.WriteFieldBeginAsync(field, cancellationToken);
          await this.GetSupportedRegionalSettingsRequest.WriteAsync(oprot, cancellationToken);
          await oprot.WriteFieldEndAsync(cancellationToken);
        }
        if (this.SmartCardLogonRequest != null && __isset.smartCardLogonRequest)
        {
          field.Name = "smartCardLogonRequest";
          field.Type = TType.Struct;
          field.ID = 15;
          await oprot.WriteFieldBeginAsync(field, cancellationToken);
          await this.SmartCardLogonRequest.WriteAsync(oprot, cancellationToken);
          await oprot.WriteFieldEndAsync(cancellationToken);
        }
        if (this.GetUserLogonCertificateResponse != null && __isset.getUserLogonCertificateResponse)
        {
          field.Name = "getUserLogonCertificateResponse";
          field.Type = TType.Struct;
          field.ID = 16;
          await oprot.WriteFieldBeginAsync(field, cancellationToken);
          await this.GetUserLogonCertificateResponse.WriteAsync(oprot, cancellationToken);
          await oprot.WriteFieldEndAsync(cancellationToken);
        }
        // The Stop marker ends the field list. Without it a reader would take whatever bytes
        // follow as another field header.
        await oprot.WriteFieldStopAsync(cancellationToken);
        await oprot.WriteStructEndAsync(cancellationToken);
      }
      finally
      {
        // Balances the increment at the top even when a nested WriteAsync throws.
        oprot.DecrementRecursionDepth();
      }
    }

    /// <summary>
    /// Compares MessageType and RequestId, then each payload, checking its flag first. Two
    /// instances differ when only one has a given flag raised, even if both values are null. When
    /// both flags are raised, the payloads are compared with Object.Equals, which treats two nulls
    /// as equal and otherwise calls the payload's own Equals. When both flags are lowered, the
    /// stored values are ignored.
    /// </summary>
    public override bool Equals(object that)
    {
      // The as-cast yields null both for a null argument and for an object that is not a
      // ClientMessage, and either case returns false.
      var other = that as ClientMessage;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      // Object.Equals boxes the enum and handles a null RequestId on either side, so no separate
      // null checks are needed for the two required fields.
      return System.Object.Equals(MessageType, other.MessageType)
        && System.Object.Equals(RequestId, other.RequestId)
        && ((__isset.launchAppReq == other.__isset.launchAppReq) && ((!__isset.launchAppReq) || (System.Object.Equals(LaunchAppReq, other.LaunchAppReq))))
        && ((__isset.switchWindowReq == other.__isset.switchWindowReq) && ((!__isset.switchWindowReq) || (System.Object.Equals(SwitchWindowReq, other.SwitchWindowReq))))
        && ((__isset.getWindowsReq == other.__isset.getWindowsReq) && ((!__isset.getWindowsReq) || (System.Object.Equals(GetWindowsReq, other.GetWindowsReq))))
        && ((__isset.swithchUserModeReq == other.__isset.swithchUserModeReq) && ((!__isset.swithchUserModeReq) || (System.Object.Equals(SwithchUserModeReq, other.SwithchUserModeReq))))
        && ((__isset.getUserModeReq == other.__isset.getUserModeReq) && ((!__isset.getUserModeReq) || (System.Object.Equals(GetUserModeReq, other.GetUserModeReq))))
        && ((__isset.getImageBuilderCredentialsReq == other.__isset.getImageBuilderCredentialsReq) && ((!__isset.getImageBuilderCredentialsReq) || (System.Object.Equals(GetImageBuilderCredentialsReq, other.GetImageBuilderCredentialsReq))))
        && ((__isset.setStorageOAuthCredentialsReq == other.__isset.setStorageOAuthCredentialsReq) && ((!__isset.setStorageOAuthCredentialsReq) || (System.Object.Equals(SetStorageOAuthCredentialsReq, other.SetStorageOAuthCredentialsReq))))
        && ((__isset.setS3DriveInformationReq == other.__isset.setS3DriveInformationReq) && ((!__isset.setS3DriveInformationReq) || (System.Object.Equals(SetS3DriveInformationReq, other.SetS3DriveInformationReq))))
        && ((__isset.logonReq == other.__isset.logonReq) && ((!__isset.logonReq) || (System.Object.Equals(LogonReq, other.LogonReq))))
        && ((__isset.switchUserReq == other.__isset.switchUserReq) && ((!__isset.switchUserReq) || (System.Object.Equals(SwitchUserReq, other.SwitchUserReq))))
        && ((__isset.setRegionalSettingsRequest == other.__isset.setRegionalSettingsRequest) && ((!__isset.setRegionalSettingsRequest) || (System.Object.Equals(this.SetRegionalSettingsRequest, other.SetRegionalSettingsRequest))))
        && ((__isset.getSupportedRegionalSettingsRequest == other.__isset.getSupportedRegionalSettingsRequest) && ((!__isset.getSupportedRegionalSettingsRequest) || (System.Object.Equals(this.GetSupportedRegionalSettingsRequest, other.GetSupportedRegionalSettingsRequest))))
        && ((__isset.smartCardLogonRequest == other.__isset.smartCardLogonRequest) && ((!__isset.smartCardLogonRequest) || (System.Object.Equals(this.SmartCardLogonRequest, other.SmartCardLogonRequest))))
        && ((__isset.getUserLogonCertificateResponse == other.__isset.getUserLogonCertificateResponse) && ((!__isset.getUserLogonCertificateResponse) || (System.Object.Equals(this.GetUserLogonCertificateResponse, other.GetUserLogonCertificateResponse))));
    }

    /// <summary>
    /// Folds the fields into a running value, multiplying by 397 before each addition. A field that
    /// is null or unflagged adds nothing and does not advance the multiplier. Worked case: with
    /// RequestId null and no payloads, the result is 157 * 397 + MessageType.GetHashCode(), that is
    /// 62329 plus the enum's hash.
    /// </summary>
    public override int GetHashCode() {
      int hashcode = 157;
      // Inside unchecked, overflow from the repeated multiplication wraps around instead of
      // throwing, regardless of the project's overflow-checking setting.
      unchecked {
        hashcode = (hashcode * 397) + MessageType.GetHashCode();
        if((RequestId != null))
        {
          hashcode = (hashcode * 397) + RequestId.GetHashCode();
        }
        // Fields skipped here are ones Equals either ignores or treats as equal, such as two
        // flagged nulls. Equal instances therefore hash alike, provided each payload type's hash
        // agrees with its Equals.
        if((LaunchAppReq != null) && __isset.launchAppReq)
        {
          hashcode = (hashcode * 397) + LaunchAppReq.GetHashCode();
        }
        if((SwitchWindowReq != null) && __isset.switchWindowReq)
        {
          hashcode = (hashcode * 397) + SwitchWindowReq.GetHashCode();
        }
        if((GetWindowsReq != null) && __isset.getWindowsReq)
        {
          hashcode = (hashcode * 397) + GetWindowsReq.GetHashCode();
        }
        if((SwithchUserModeReq != null) && __isset.swithchUserModeReq)
        {
          hashcode = (hashcode * 397) + SwithchUserModeReq.GetHashCode();
        }
        if((GetUserModeReq != null) && __isset.getUserModeReq)
        {
          hashcode = (hashcode * 397) + GetUserModeReq.GetHashCode();
        }
        if((GetImageBuilderCredentialsReq != null) && __isset.getImageBuilderCredentialsReq)
        {
          hashcode = (hashcode * 397) + GetImageBuilderCredentialsReq.GetHashCode();
        }
        if((SetStorageOAuthCredentialsReq != null) && __isset.setStorageOAuthCredentialsReq)
        {
          hashcode = (hashcode * 397) + SetStorageOAuthCredentialsReq.GetHashCode();
        }
        if((SetS3DriveInformationReq != null) && __isset.setS3DriveInformationReq)
        {
          hashcode = (hashcode * 397) + SetS3DriveInformationReq.GetHashCode();
        }
        if((LogonReq != null) && __isset.logonReq)
        {
          hashcode = (hashcode * 397) + LogonReq.GetHashCode();
        }
        if((SwitchUserReq != null) && __isset.switchUserReq)
        {
          hashcode = (hashcode * 397) + SwitchUserReq.GetHashCode();
        }
        if((this.SetRegionalSettingsRequest != null) && __isset.setRegionalSettingsRequest)
        {
          hashcode = (hashcode * 397) + this.SetRegionalSettingsRequest.GetHashCode();
        }
        if((this.GetSupportedRegionalSettingsRequest != null) && __isset.getSupportedRegionalSettingsRequest)
        {
          hashcode = (hashcode * 397) + this.GetSupportedRegionalSettingsRequest.GetHashCode();
        }
        if((this.SmartCardLogonRequest != null) && __isset.smartCardLogonRequest)
        {
          hashcode = (hashcode * 397) + this.SmartCardLogonRequest.GetHashCode();
        }
        if((this.GetUserLogonCertificateResponse != null) && __isset.getUserLogonCertificateResponse)
        {
          hashcode = (hashcode * 397) + this.GetUserLogonCertificateResponse.GetHashCode();
        }
      }
      return hashcode;
    }

    /// <summary>
    /// Builds a one-line text form for logging or debugging. After the opening text, a comma
    /// separator and a label precede MessageType and each present value, in field ID order.
    /// </summary>
    public override string ToString()
    {
      var __sb = new StringBuilder("ClientMessage(");
      __sb.Append(", MessageType: ");
      // Values are appended through ToString overloads that take the builder, brought in by the
      // Thrift usings. Nested payloads therefore render inline into the same builder instead of
      // producing separate strings.
      MessageType.ToString(__sb);
      if (RequestId != null)
      {
        __sb.Append(", RequestId: ");
        RequestId.ToString(__sb);
      }
      // Same presence rule as WriteAsync: the flag is raised and the value is non-null. A flagged
      // null payload prints nothing.
      if ((LaunchAppReq != null) && __isset.launchAppReq)
      {
        __sb.Append(", LaunchAppReq: ");
        LaunchAppReq.ToString(__sb);
      }
      if ((SwitchWindowReq != null) && __isset.switchWindowReq)
      {
        __sb.Append(", SwitchWindowReq: ");
        SwitchWindowReq.ToString(__sb);
      }
      if ((GetWindowsReq != null) && __isset.getWindowsReq)
      {
        __sb.Append(", GetWindowsReq: ");
        GetWindowsReq.ToString(__sb);
      }
      if ((SwithchUserModeReq != null) && __isset.swithchUserModeReq)
      {
        __sb.Append(", SwithchUserModeReq: ");
        SwithchUserModeReq.ToString(__sb);
      }
      if ((GetUserModeReq != null) && __isset.getUserModeReq)
      {
        __sb.Append(", GetUserModeReq: ");
        GetUserModeReq.ToString(__sb);
      }
      if ((GetImageBuilderCredentialsReq != null) && __isset.getImageBuilderCredentialsReq)
      {
        __sb.Append(", GetImageBuilderCredentialsReq: ");
        GetImageBuilderCredentialsReq.ToString(__sb);
      }
      if ((SetStorageOAuthCredentialsReq != null) && __isset.setStorageOAuthCredentialsReq)
      {
        __sb.Append(", SetStorageOAuthCredentialsReq: ");
        SetStorageOAuthCredentialsReq.ToString(__sb);
      }
      if ((SetS3DriveInformationReq != null) && __isset.setS3DriveInformationReq)
      {
        __sb.Append(", SetS3DriveInformationReq: ");
        SetS3DriveInformationReq.ToString(__sb);
      }
      if ((LogonReq != null) && __isset.logonReq)
      {
        __sb.Append(", LogonReq: ");
        LogonReq.ToString(__sb);
      }
      if ((SwitchUserReq != null) && __isset.switchUserReq)
      {
        __sb.Append(", SwitchUserReq: ");
        SwitchUserReq.ToString(__sb);
      }
      if ((this.SetRegionalSettingsRequest != null) && __isset.setRegionalSettingsRequest)
      {
        __sb.Append(", SetRegionalSettingsRequest: ");
        this.SetRegionalSettingsRequest.ToString(__sb);
      }
      if ((this.GetSupportedRegionalSettingsRequest != null) && __isset.getSupportedRegionalSettingsRequest)
      {
        __sb.Append(", GetSupportedRegionalSettingsRequest: ");
        this.GetSupportedRegionalSettingsRequest.ToString(__sb);
      }
      if ((this.SmartCardLogonRequest != null) && __isset.smartCardLogonRequest)
      {
        __sb.Append(", SmartCardLogonRequest: ");
        this.SmartCardLogonRequest.ToString(__sb);
      }
      if ((this.GetUserLogonCertificateResponse != null) && __isset.getUserLogonCertificateResponse)
      {
        __sb.Append(", GetUserLogonCertificateResponse: ");
        this.GetUserLogonCertificateResponse.ToString(__sb);
      }
      // The closing parenthesis is appended once, after all present fields.
      __sb.Append(")");
      return __sb.ToString();
    }

    /// <summary>
    /// One flag per payload, all false by default. MessageType and RequestId have no flag:
    /// MessageType is always written, and RequestId is judged by a null check. The flags are
    /// independent of each other, and nothing in this struct or its owner stops several being true
    /// at once.
    /// </summary>
    public struct Isset {
      public bool launchAppReq;
      public bool switchWindowReq;
      public bool getWindowsReq;
      public bool swithchUserModeReq;
      public bool getUserModeReq;
      public bool getImageBuilderCredentialsReq;
      public bool setStorageOAuthCredentialsReq;
      public bool setS3DriveInformationReq;
      public bool logonReq;
      public bool switchUserReq;
      public bool setRegionalSettingsRequest;
      public bool getSupportedRegionalSettingsRequest;
      public bool smartCardLogonRequest;
      public bool getUserLogonCertificateResponse;
    }
  }

}
