namespace WorkSpacesClient.macOS.UseCases.IdleDisconnectTimeout
{
	partial class IdleDisconnectTimeout
	{
		void ReleaseDesignerOutlets ()
		{
		}
	}
}
