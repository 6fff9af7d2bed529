<?xml version="1.0" encoding="utf-8"?>
<!-- The shared report header: the title that the including stylesheet names. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:fo="http://www.w3.org/1999/XSL/Format">
  <xsl:template name="header">
    <fo:block font-size="14pt" font-weight="bold" space-after="6pt"><xsl:value-of select="$title"/></fo:block>
  </xsl:template>
</xsl:stylesheet>
