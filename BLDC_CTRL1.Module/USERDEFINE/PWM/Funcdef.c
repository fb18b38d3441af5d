//	UserDefine
#include	"Profile.h"

//	IO初始化：上下拉、数字输入
void	IO_Init (void)
{
{PullConfig}
	padier	=	WorkReg;
}
