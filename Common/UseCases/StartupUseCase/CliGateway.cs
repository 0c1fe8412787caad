/*
 * Turns command-line arguments into a startup configuration by returning the first argument the
 * URI scheme gateway can parse.
 */
using WorkSpacesClient.Common.UseCases.UriSchemeUseCase;

namespace WorkSpacesClient.Common.UseCases.StartupUseCase
{
    public class CliGateway
    {
        private readonly UriSchemeGateway _uriSchemeGateway;

        public CliGateway(UriSchemeGateway uriSchemeGateway)
        {
            _uriSchemeGateway = uriSchemeGateway;
        }

        public StartUpConfigDto ParseCliArguments(string[] args)
        {
            // The first element is never parsed, so an args array of length 0 or 1 yields null, as
            // does one where no later argument parses.
            foreach (var arg in args.Skip(1))
            {
                if (_uriSchemeGateway.TryParseUriScheme(arg, out var dto))
                {
                    return dto;
                }
            }
            return null;
        }
    }
}
