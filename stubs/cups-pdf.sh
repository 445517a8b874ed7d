#!/bin/sh
# 打印机的设置 (不是替身): 启动 CUPS 的 cupsd, 加一台 Debian 的 cups-pdf 打印机 "PDF" 并设为
# 默认打印机。打印出来的 PDF 放在打印用户的 ~/PDF 里。需要 root。
set -e
# lpstat -r 在 cupsd 没起来时也返回 0, 所以看它说的话
LC_ALL=C lpstat -r 2>/dev/null | grep -q "scheduler is running" || cupsd
for i in $(seq 1 30); do
    LC_ALL=C lpstat -r 2>/dev/null | grep -q "scheduler is running" && break
    sleep 1
done
lpadmin -p PDF -E -v cups-pdf:/ -m lsb/usr/cups-pdf/CUPS-PDF_opt.ppd
lpadmin -d PDF
lpstat -d
