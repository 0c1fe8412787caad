// The types that ServerMessage.cs, ClientMessage.cs, RemoveApplicationsMessage.cs and
// RequestDisplayLogonFormMessage.cs use, with only the fields the client reads.
// Generated with: thrift --gen netstd -out /tmp/out photon_messages.thrift, then the files of
// /tmp/out/Photon/DataChannel/Messages but the two noted at the end copied into this folder.
namespace netstd Photon.DataChannel.Messages

enum ServerMessageType {
  NotifyUserProfileLoadStatus = 18,
  NotifyLifecycleHookStatus = 21
}

enum ClientMessageType {
}

enum UserProfileLoadStatus {
  SUCCESS = 0,
  IN_PROGRESS = 1,
  TIMED_OUT = 2,
  FAILED = 3
}

enum LifecycleHookStatus {
  SUCCESS = 0,
  IN_PROGRESS = 1,
  TIMED_OUT = 2,
  FAILED = 3
}

struct WinlogonSession {}

struct NotificationMessage {}
struct UpdateWindowsMessage {}
struct SwitchWindowMessage {}
struct LaunchAppMessage {}
struct GetWindowsMessage {}
struct SwitchUserModeMessage {}
struct GetUserModeMessage {}
struct GetImageBuilderCredentialsMessage {}
struct SetStorageOAuthCredentialsMessage {}
struct SetS3DriveInformationMessage {}
struct LogonMessage {}
struct LogonResultMessage {}
struct SwitchUserMessage {}
struct AddApplicationsMessage {}
struct ClearApplicationsMessage {}
struct NotifyUserProfileLoadStatusMessage {
  1: required UserProfileLoadStatus userProfileLoadStatus
}
struct GetSupportedRegionalSettingsMessage {}
struct SetRegionalSettingsMessage {}
struct NotifyLifecycleHookStatusMessage {
  1: required LifecycleHookStatus hookStatus
}
struct NotifyAppBlockStatusMessage {}
struct GetUserLogonCertificateMessage {}
struct NotifyAppsDeploymentStatusMessage {}

struct LaunchAppRequest {}
struct SwitchWindowRequest {}
struct GetWindowsRequest {}
struct SwitchUserModeRequest {}
struct GetUserModeRequest {}
struct GetImageBuilderCredentialsRequest {}
struct SetStorageOAuthCredentialsRequest {}
struct SetS3DriveInformationRequest {}
struct LogonRequest {}
struct SwitchUserRequest {}
struct SetRegionalSettingsRequest {}
struct GetSupportedRegionalSettingsRequest {}
struct SmartCardLogonRequest {}
struct GetUserLogonCertificateResponse {}

// Already in this project as generated C# (their generated files are not copied here);
// listed so that the extension class carries DeepCopy for their lists.
struct RemoveApplicationsMessage {
  1: required list<string> ids
}
struct RequestDisplayLogonFormMessage {
  1: required bool hasActiveConsoleSession
  2: optional WinlogonSession activeConsoleSession
  3: required list<WinlogonSession> disconnectedSessions
  4: optional list<string> defaultLocalUsers
  5: optional bool passwordLogonEnabled
  6: optional bool smartCardLogonEnabled
}
