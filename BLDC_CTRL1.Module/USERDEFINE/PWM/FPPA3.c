#include	"Profile.h"
#include	"FPPA3.h"

uint16_t	PwmInValue;

//	PWM输入任务（骨架）：PLSC_PIN 高电平计数存入 PwmInValue
void	FPPA3 (void)
{
	$ PLSC_PIN	in;
	PwmInValue = 0;
	while (1)
	{
		if (PLSC_PIN)
		{
			PwmInValue++;
		}
	}
}
