/*
 * Connects the view to MenuInteractor: it renders the menu once, re-renders the whole tree on
 * every MenuChanged, and passes clicks straight through.
 */
namespace WorkSpacesClient.Common.UseCases.MenuUseCase
{
    public class MenuPresenter : IMenuPresenterInput
    {
        private MenuInteractor _menuInteractor;
        private IMenuPresenterOutput _output;

        public void SetMenuInteractor(MenuInteractor menuInteractor)
        {
            _menuInteractor = menuInteractor;
        }

        public void SetPresenterOutput(IMenuPresenterOutput output)
        {
            _output = output;
        }

        /// <summary>
        /// Both setters must have been called first; each call adds another MenuChanged handler.
        /// </summary>
        public void InitMenuRendering()
        {
            _menuInteractor.MenuChanged += (sender, args) => Render();
            Render();
        }

        public void OnMenuItemClick(ActionContext actionContext)
        {
            _menuInteractor.ExecuteAction(actionContext);
        }

        private void Render()
        {
            _output.RenderMenu(_menuInteractor.GetMenus());
        }
    }
}
