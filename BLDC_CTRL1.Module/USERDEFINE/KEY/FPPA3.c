#include	"Profile.h"
#include	"FPPA3.h"

bit		GetKeyBit;
bit		KeyLessBit;

//	按键任务（骨架）：BUTTON_PIN 按下时置 GetKeyBit
void	FPPA3 (void)
{
	$ BUTTON_PIN	in;
	GetKeyBit = 0;
	KeyLessBit = 0;
	while (1)
	{
		if (!BUTTON_PIN)
		{
			GetKeyBit = 1;
		}
	}
}
