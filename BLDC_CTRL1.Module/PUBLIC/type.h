#ifndef _TYPE_H
#define _TYPE_H

//	数据类型
#define	uint8_t		byte
#define	uint16_t	word

#endif
