/// <summary>
/// 登录模块的控制器，由 GameController.Init 创建。
/// </summary>
public class LoginController : Controller
{
}
