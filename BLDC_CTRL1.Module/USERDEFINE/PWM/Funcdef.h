#ifndef _FUNCDEF_H
#define _FUNCDEF_H

//	IO初始化
void	IO_Init (void);

#endif
